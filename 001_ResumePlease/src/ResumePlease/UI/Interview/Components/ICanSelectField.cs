namespace ResumePlease.UI.Interview.Components
{
    public interface ICanSelectField
    {
        /// <summary>
        /// 选中此字段
        /// </summary>
        public void Select();
        
        /// <summary>
        /// 取消选中此字段
        /// </summary>
        public void DeSelect();
    }
}

using ResumePlease.Interview.Document.Fields.Bhv;

namespace ResumePlease.Interview.Document.Bhv
{
    /// <summary>
    /// 面试文件行为接口
    /// </summary>
    public interface IDocumentBhv
    {
        /// <summary>
        /// 尝试查找字段行为
        /// </summary>
        public bool TryFindFieldBhv(System.Enum type, out BaseDocumentFieldBhv bhv);
    }
}

namespace ResumePlease.Interview.Document
{
    public enum InternCretFieldEnum
    {
        None = 0,
        
        /// <summary>
        /// 公司名称
        /// </summary>
        CompanyName = 100,

        /// <summary>
        /// 角色名称
        /// </summary>
        CharacterName = 110,

        /// <summary>
        /// 公司图标
        /// </summary>
        CompanyImg = 120,

        /// <summary>
        /// 实习时长
        /// </summary>
        InternTime = 130,
        
        /// <summary>
        /// 工作内容
        /// </summary>
        WorkContent = 140
    }
}

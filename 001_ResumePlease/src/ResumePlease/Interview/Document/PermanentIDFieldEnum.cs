namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 入住许可证枚举
    /// </summary>
    public enum PermanentIDFieldEnum
    {
        None = 0,
        
        /// <summary>
        /// 角色名称
        /// </summary>
        CharacterName = 110,

        /// <summary>
        /// 角色生日
        /// </summary>
        BirthDate = 120,

        /// <summary>
        /// 角色入住原因
        /// </summary>
        ResidenceReason = 130,

        /// <summary>
        /// 角色头像
        /// </summary>
        HeadImg = 140,

        /// <summary>
        /// 有效期
        /// </summary>
        ExpirationDate = 150,
        
        /// <summary>
        /// 标题
        /// </summary>
        Title = 160,
    }
}

namespace ResumePlease.Interview.Document
{
    public enum PersonalityCertFieldEnum
    {
        None = 0,
        
        /// <summary>
        /// 角色名字
        /// </summary>
        CharacterName = 110,

        /// <summary>
        /// 有效期
        /// </summary>
        ExpirationDate = 120,

        /// <summary>
        /// 外向指数
        /// </summary>
        Extro = 130,

        /// <summary>
        /// 合作指数
        /// </summary>
        Teamwork = 140
    }
}

namespace ResumePlease.Interview.Document
{
    public enum MentalCertFieldEnum
    {
        None = 0,
        
        /// <summary>
        /// 角色名字
        /// </summary>
        CharacterName = 100,
        
        /// <summary>
        /// 玻璃心指数
        /// </summary>
        BreakdownPoint = 110,

        /// <summary>
        /// 人格清晰指数
        /// </summary>
        PersonalityPoint = 120,

        /// <summary>
        /// 自知之明指数
        /// </summary>
        SelfPoint = 130,

        /// <summary>
        /// 评估时间
        /// </summary>
        Date = 140,
    }
}

namespace ResumePlease.Interview.Document
{
    public enum CVFieldEnum
    {
        None = 0,
        /// <summary>
        /// 角色名字
        /// </summary>
        CharacterName = 100,

        /// <summary>
        /// 头像
        /// </summary>
        HeadImg = 110,

        /// <summary>
        /// 学校名称
        /// </summary>
        SchoolName = 120,

        /// <summary>
        /// 公司名称一
        /// </summary>
        CompanyName1 = 130,

        /// <summary>
        /// 公司名称二
        /// </summary>
        CompanyName2 = 140,

        /// <summary>
        /// 实习时间一
        /// </summary>
        InternTime1 = 150,

        /// <summary>
        /// 实习时间二
        /// </summary>
        InternTime2 = 160,
    }
}

namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 毕业证字段枚举
    /// </summary>
    public enum GradFieldEnum
    {
        None = 0,
        
        /// <summary>
        /// 角色名字
        /// </summary>
        CharacterName = 100,

        /// <summary>
        /// 毕业时间
        /// </summary>
        Date = 110,

        /// <summary>
        /// 学校名称
        /// </summary>
        SchoolName = 120,

        /// <summary>
        /// 学院名称
        /// </summary>
        DepartmentName = 130,

        /// <summary>
        /// 角色头像
        /// </summary>
        HeadImg = 140,
        
        /// <summary>
        /// 学校图片
        /// </summary>
        SchoolImage = 150,
    }
}

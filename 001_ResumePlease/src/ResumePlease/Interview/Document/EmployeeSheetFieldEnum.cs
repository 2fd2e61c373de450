namespace ResumePlease.Interview.Document
{
    public enum EmployeeSheetFieldEnum
    {
        None = 0,
        /// <summary>
        /// 角色名字
        /// </summary>
        CharacterName = 110,

        /// <summary>
        /// 头像
        /// </summary>
        HeadImg = 120,
        
        /// <summary>
        /// 今日工作评价
        /// </summary>
        Performance = 130,
        
        /// <summary>
        /// 工资
        /// </summary>
        DailySalary = 140,
        
        /// <summary>
        /// 入住日期
        /// </summary>
        EntryDate = 150,
    }
}

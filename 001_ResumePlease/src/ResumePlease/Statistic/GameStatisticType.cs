namespace ResumePlease.Statistic
{
    /// <summary>
    /// 游戏统计类型枚举
    /// </summary>
    public enum GameStatisticType
    {
        /// <summary>
        /// 开始游戏
        /// </summary>
        StartGame = 1,
        
        /// <summary>
        /// 第一天面试人数
        /// </summary>
        Day1Count = 10,

        /// <summary>
        /// 第一天玩家人数
        /// </summary>
        Day1Player = 11,

        /// <summary>
        /// 第二天面试人数
        /// </summary>
        Day2Count = 20,
        
        /// <summary>
        /// 第二天玩家人数
        /// </summary>
        Day2Player = 21,
        
        /// <summary>
        /// 第三天面试人数
        /// </summary>
        Day3Count = 30,
        
        /// <summary>
        /// 第三天玩家人数
        /// </summary>
        Day3Player = 31,
        
        /// <summary>
        /// 第四天面试人数
        /// </summary>
        Day4Count = 40,
        
        /// <summary>
        /// 第四天玩家人数
        /// </summary>
        Day4Player = 41,
        
        /// <summary>
        /// 第五天面试人数
        /// </summary>
        Day5Count = 50,
        
        /// <summary>
        /// 第五天玩家人数
        /// </summary>
        Day5Player = 51,
        
        /// <summary>
        /// 第六天面试人数
        /// </summary>
        Day6Count = 60,
        
        /// <summary>
        /// 第六天玩家人数
        /// </summary>
        Day6Player = 61,
        
        /// <summary>
        /// 第七天面试人数
        /// </summary>
        Day7Count = 70,
        
        /// <summary>
        /// 第七天玩家人数
        /// </summary>
        Day7Player = 71,

        /// <summary>
        /// 工资总和
        /// </summary>
        SumSalary = 100,

        /// <summary>
        /// 房租总和
        /// </summary>
        SumRent = 110,

        /// <summary>
        /// 软工签证总和
        /// </summary>
        SumVisa = 120,

        /// <summary>
        /// 走入歧途结局
        /// </summary>
        End1 = 200,
        
        /// <summary>
        /// 不做人事东家
        /// </summary>
        End2 = 201,
                
        /// <summary>
        /// K88结局上位
        /// </summary>
        K88 = 300,
        
        /// <summary>
        /// T91结局上位
        /// </summary>
        T91 = 301,

        /// <summary>
        /// 演示版结局
        /// </summary>
        DemoEnd = 400,

        /// <summary>
        /// 结局三1
        /// </summary>
        End3_1 = 401,

        /// <summary>
        /// 结局三2
        /// </summary>
        End3_2 = 402,

        /// <summary>
        /// 选择K88
        /// </summary>
        EndSelectK88 = 403,

        /// <summary>
        /// 选择T91
        /// </summary>
        EndSelectT91 = 404,

        /// <summary>
        /// 选择玩家
        /// </summary>
        EndSelectPlayer = 405,
        
        /// <summary>
        /// A 结算评级
        /// </summary>
        EndA = 406,
        
        /// <summary>
        /// B 结算评级
        /// </summary>
        EndB = 407,
        
        /// <summary>
        /// C 结算评级
        /// </summary>
        EndC = 408,
        
        /// <summary>
        /// D 结算评级
        /// </summary>
        EndD = 409,

        // GameStatisticManager中引用的其他统计项
        RatingA = 500,
        RatingB = 501,
        RatingC = 502,
        RatingD = 503,
        EndE = 504,
        EndF = 505,
        EndG = 506,
        EndPass = 507,
        End1_2 = 508,
        MaxProduct = 600,
        MaxTech = 601,
        MaxMarket = 602,
        MaxStaff = 603,
        MaxCapital = 604,
        MaxSalary = 605,
        MaxHR = 606,
        MaxDept = 607,
    }
}

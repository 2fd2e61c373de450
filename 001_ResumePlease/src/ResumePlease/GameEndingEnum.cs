namespace ResumePlease
{
    public enum GameEndingEnum
    {
        None = 0,
    
        /// <summary>
        /// 成为上位者结局：上位者K88
        /// </summary>
        ES1 = 101,
    
        /// <summary>
        /// 成为上位者结局：上位者玩家
        /// </summary>
        ES2 = 102,
    
        /// <summary>
        /// 成为上位者结局：上位者T91
        /// </summary>
        ES3 = 103,
    
        /// <summary>
        /// 成为上位者结局：玩家大戏
        /// </summary>
        ES4 = 104,
    
    
        /// <summary>
        /// 财源滚滚结局：搞钱结局-T91
        /// </summary>
        EF1 = 111,
    
    
        /// <summary>
        /// 财源滚滚结局：1104
        /// </summary>
        EF2 = 112,
    
    
        /// <summary>
        /// 财源滚滚结局隐藏结局：家庭美满！
        /// </summary>
        EF3 = 113,
    
        /// <summary>
        /// 癫经历险：突然的穿越
        /// </summary>
        TE1 = 121,
    
        /// <summary>
        /// 玻璃心爆了
        /// </summary>
        mentalBreakdown = 131,
        
        /// <summary>
        /// 欠费结局
        /// </summary>
        billsEnding = 132,
        
        /// <summary>
        /// 无房可住欠费结局
        /// </summary>
        noResidenceEnding = 133,
        
        /// <summary>
        /// 违法活动结局
        /// </summary>
        Ending5illegalActivity = 134,
        
        /// <summary>
        /// 加班猝死结局
        /// </summary>
        Ending5OTdeath = 135,
        
        /// <summary>
        /// 平凡无奇的一天：内卷结局
        /// </summary>
        BE7 = 136,
    }
}

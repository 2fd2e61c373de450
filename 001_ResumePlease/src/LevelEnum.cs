/// <summary>
/// 关卡枚举
/// </summary>
public enum LevelEnum
{
    StartMenu = 0,
    OpeningScene = 1,
    Interview = 2,    
    DailySettlement = 3,

    Ending1Run = 4,
    Ending2LayOff = 5,
    Ending3 = 6,
    Ending4_Broke = 7,

    /// <summary>
    /// Demo_Ends has no explicit value, so it follows Ending4_Broke and equals 8.
    /// </summary>
    Demo_Ends,

    SaveMenu = 9,
    DormScene = 10,
}

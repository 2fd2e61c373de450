/// <summary>
/// BGM 标签枚举，用于定义 BGM 的不同标签
/// </summary>
public enum BGMTagEnum
{
    None,
    MainMenu,
    Interview,
    Settlement,
    Dormitory,
    OpeningNarrative,
    ReviewMusic,
    A02_Data1,
    A02_Data2_3,
    Ending,
    FinalInterview,
    Dormitory2,
    Interview2,
    Interview3,
    Dorm3,
    EasterEgg,
}

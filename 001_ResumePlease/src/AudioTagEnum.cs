/*
 * Maps each sound effect to a fixed integer tag, with ranges grouped by scene region: opening
 * buttons from 1000, A02 from 1014, A03 from 1400, A04 from 1500, A06 from 1600, and A07 from 1700
 * on. Components such as OnEnablePlaySoundEffect and PointClickPlaySoundEffect store one of these
 * tags and pass it to GameAudioManager.PlaySoundEffect.
 */
using GardeRen4unity;

/// <summary>
/// Unity serializes enum fields by their integer value, so changing a number here changes which
/// sound every saved component plays.
/// </summary>
public enum AudioTagEnum
{
    None = 0,
    #region OpeningScene
    HireButton = 1000,
    TrashButton = 1001,
    DefaultBttton1 = 1002,
    DefaultBttton2 = 1003,
    CompareButton = 1004,
    NewsButton = 1005,
    ThankButton = 1006,
    PayButton = 1007,
    NoMoneyButton = 1008,
    ExitButton = 1009,
    SelectButton = 1010,
    PanelButton1 = 1011,
    MailButton1 = 1012,
    CallNextButton1 = 1013,
    #endregion

    #region A02

    A02_HighlightDataOption = 1014,
    A02_ClickDataOption = 1015,
    A02_HighlightAnyItem = 1016,
    A02_ComputerClick = 1017,
    A02_TipPopup = 1018,
    A02_DragToTrash = 1019,
    A02_pills = 1020,
    A02_penandpaper = 1021,
    A02_computer = 1022,
    WikiReceiveButton = 1023,

    #endregion

    #region A03

    SecondaryShow = 1400,
    SecondaryHide = 1401,
    ElectricShow  =1402,
    ElectricHide  =1403,

    #endregion
    
    #region A04
    InterviewSlider = 1500,
    InterviewSliderComplete = 1501,
    #endregion
    
    #region A06
    SpyMachinePopup = 1600,
    SpyMachineClose = 1601,
    SpyButtonClick = 1602,
    #endregion
    
    #region A07
    CheckInLongPress = 1700,
    CheckInSuccess = 1701,
    StaplerClick = 1800,
    Tip1 = 2000,
    Tip2 = 2001,
    Tip3 = 2002,
    Tip4 = 2003,
    Tip5 = 2004,
    Tip6 = 2005,
    Tip7 = 2006,
    
     Interaction1  = 3000,
     Interaction2  = 3001,
     Interaction3  = 3002,
     Interaction4  = 3003,
     Interaction5  = 3004,
     Interaction6  = 3005,
     Interaction7  = 3006,
     Interaction8  = 3007,
     Interaction9  = 3008,
     Interaction10 = 3009,
     Interaction11 = 3010,
     Interaction12 = 3011,
     Interaction13 = 3012,
     Interaction14 = 3013,
    
     Settle_SelectedField = 4000,
     Settle_SingleHead    = 4001,
     Settle_NumberEnd     = 4002,
     Settle_RateStamp     = 4003,
     Settle_SingleNumber  = 4004,
     Settle_Slider        = 4005,
     Settle_PunishEnd     = 4006,
     Settle_Bubble        = 4007,
     Settle_Left          = 4008,
     Settle_Down          = 4009,
     Settle_SalaryEnd     = 4010,
     Settle_BonusEnd      = 4011,

    Dorm_BillPayLongPress = 5000,
    Dorm_BillPaySuccess = 5001,
    Dorm_BillPayFail = 5002,
    /// <summary>
    /// The entries after this one have no explicit value and count up from 5003: EndingFireworks is
    /// 5004, EndingSea 5005, and so on up to EndingTrigger at 5008. Inserting a member here would
    /// shift all of them.
    /// </summary>
    Forum_Likes=5003,
    EndingFireworks,
    EndingSea,
    EndingAlarm,
    EndingDoor,
    EndingTrigger,

    #endregion
}

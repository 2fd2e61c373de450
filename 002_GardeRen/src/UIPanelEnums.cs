/// <summary>
/// UI panel sort order values and panel types; members with equal values, such as Popup and
/// Thankyou at 1000, compare equal.
/// </summary>
public enum UIPanelSortOrder
{
    Popup = 1000,
    AimmingSign = 990,
    GetItemBanner = 999,
    KeyTip = 1002,
    Thankyou = 1000,
    DoubleCheck = 1001,
    SaveNotification = 1002,
    Loading = 2000,
    Version = 9999,
    Log = 10000
}

public enum UIPanelType
{
    CombatMain = 0
}

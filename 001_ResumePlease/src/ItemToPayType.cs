/// <summary>
/// Two-valued enum with Bill as 0, so default-initialised fields read Bill.
/// </summary>
public enum ItemToPayType
{
    Bill,
    Object
}

/// <summary>
/// 天气音效
/// </summary>
public enum WeatherSFXEnum
{
    /// <summary>
    /// Values are implicit, with None 0, then Rain 1, Thunder 2, Wind 3 and Snow 4.
    /// </summary>
    None, Rain, Thunder, Wind, Snow,
    OpeningNarrativeSFX,
    RainOpeningExterior,RainOpeninginterior,
    City_Rain, City_Thunder, City_Wind, City_Snow,
    afterworkSFX
}

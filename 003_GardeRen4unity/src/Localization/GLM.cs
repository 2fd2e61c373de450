/*
 * A static shortcut that passes Setup to GameLocalizationManager.Instance.
 */
namespace GardeRen.Localization
{
    /// <summary>
    /// GameLocalizationManager.Instance的快捷方式
    /// </summary>
    public static class GLM
    {
        public static void Setup(Language language)
        {
            GameLocalizationManager.Instance.Setup(language);
        }
    }
}

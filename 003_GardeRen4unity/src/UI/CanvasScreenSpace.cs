/*
 * Names the two screen-space canvas modes, overlay and camera.
 */
namespace GardeRen4unity.UI
{
    public enum CanvasScreenSpace
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
    }
}

// Stand-in for TextMeshPro's assets: sprite and font assets are blank placeholders with their name.
namespace TMPro
{
    public class TMP_SpriteAsset : UnityEngine.Object
    {
    }
}

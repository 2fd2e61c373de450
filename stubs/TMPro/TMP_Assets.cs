// Stand-in for TextMeshPro's assets: sprite and font assets are blank placeholders with their name.
namespace TMPro
{
    public class TMP_SpriteAsset : UnityEngine.Object
    {
    }

    public class TMP_FontAsset : UnityEngine.Object
    {
        public UnityEngine.Material material { get; set; } = new UnityEngine.Material();
    }
}

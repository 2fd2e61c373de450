// Stand-in for Unity's art assets (textures, sprites, materials, cameras, render textures, sprite
// renderers): blank placeholders that carry a name and their plain settings; nothing is drawn, so
// Graphics.Blit and Texture2D.ReadPixels leave the pixels as they are.
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Clamp = 1 }
    public enum TextureFormat { RGBA32 = 4, R8 = 63 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format, mip chain and linear arguments are ignored here, and only width and height
        /// are kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height) { }

        public static Texture2D whiteTexture { get; } = new Texture2D { name = "whiteTexture" };

        private Color32[] _pixels;

        public void SetPixels32(Color32[] colors) => _pixels = (Color32[])colors.Clone();
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The depth buffer and format are ignored, and each call makes a new texture, while Unity
        /// reuses textures from a pool of temporary ones.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) =>
            new RenderTexture { width = width, height = height, name = "TempBuffer" };

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first camera found counts here, while Unity picks the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public static int allCamerasCount => FindObjectsOfType<Camera>().Length;

        public static int GetAllCameras(Camera[] cameras)
        {
            var all = FindObjectsOfType<Camera>();
            int n = System.Math.Min(all.Length, cameras.Length);
            System.Array.Copy(all, cameras, n);
            return n;
        }

        /// <summary>As for a screen-space overlay: the world point's x and y are its screen point.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}

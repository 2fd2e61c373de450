// Stand-in for Unity's Material and Shader: placeholders that keep their name and texture slots.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new();

        public Material() { }
        public Material(Shader shader) => this.shader = shader;

        public Shader shader { get; set; }

        public void SetTexture(string propertyName, Texture value) => _textures[propertyName] = value;
    }
}

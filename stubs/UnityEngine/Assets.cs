// Stand-in for Unity's asset types (UnityEngine): Material, Shader, Texture, Texture2D, Font, TextAsset, AssetBundle
// and ScriptableObject. Headless there is no art; these are placeholders that keep the values set on them. A Font has
// a Material whose main texture has a size, as a dynamic font's does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal Shader(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 2000;

        /// <summary>
        /// Values go only into a dictionary that nothing reads, so setting the main color or
        /// texture by name leaves color and mainTexture unchanged, unlike Unity, where they are the
        /// same values.
        /// </summary>
        public void SetColor(string propertyName, Color value) => properties[propertyName] = value;
        public void SetFloat(string propertyName, float value) => properties[propertyName] = value;
        public void SetTexture(string propertyName, Texture value) => properties[propertyName] = value;
        public void SetTextureOffset(string propertyName, Vector2 offset) => properties[propertyName + "_Offset"] = offset;
    }

    public sealed class Font : Object
    {
        public Font() : this("Font") { }
        public Font(string name)
        {
            this.name = name;
            material = new Material(new Shader("Font")) { name = name, mainTexture = new Texture2D(256, 256) { name = name } };
        }

        public Material material { get; set; }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; }
        public override string ToString() => text;
    }

    public sealed class AssetBundle : Object
    {
        internal AssetBundle(string name, Object mainAsset)
        {
            this.name = name;
            this.mainAsset = mainAsset;
        }

        public Object mainAsset { get; private set; }

        /// <summary>
        /// Only mainAsset is destroyed, while Unity's Unload(true) destroys every object loaded
        /// from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset) DestroyImmediate(mainAsset, true);
            mainAsset = null;
        }
    }

    public class ScriptableObject : Object { }
}

// Stand-in for Unity's Resources (UnityEngine): Load reads text assets from a folder on disk (Resources.Root),
// trying <path>.xml, .txt, .bytes and <path> itself, and returns null when the file is missing, as Unity does. Other
// asset types have no file headless: they come back as blank placeholders named after the path (a component type
// comes on a new asset GameObject). Loaded assets are cached per path and type, as Unity returns the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The folder that stands for the game's Resources folders (driver use).</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", "" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            var key = (Path.Combine(Root, path), type);
            lock (cache)
            {
                if (cache.TryGetValue(key, out Object hit) && hit) return hit;
                Object asset = Make(path, type);
                if (asset != null) cache[key] = asset;
                return asset;
            }
        }

        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string text = ReadText(path);
                return text == null ? null : new TextAsset(name, text);
            }
            return Placeholder(name, type);
        }

        static string ReadText(string path)
        {
            foreach (string ext in TextExtensions)
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return File.ReadAllText(file, Encoding.UTF8);
            }
            return null;
        }

        // A blank asset of the asked type, or null for a type that cannot be made.
        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(GameObject)) return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var go = new GameObject(name, true);
                return go.AddComponent(type);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(256, 256) { name = name };
            if (type == typeof(Shader)) return new Shader(name);
            if (type == typeof(Material)) return new Material(new Shader(name)) { name = name };
            if (type == typeof(Font)) return new Font(name);
            if (type == typeof(AnimationClip)) return new AnimationClip { name = name };
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                try
                {
                    var o = (Object)Activator.CreateInstance(type, true);
                    o.name = name;
                    return o;
                }
                catch (MissingMethodException) { }
            }
            return null;
        }

        internal static void ClearCache() { lock (cache) cache.Clear(); }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(true);

        // The live scene objects (and loaded assets) of the type, in an array of that type.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            foreach (Object o in PlayerLoop.LiveObjectsAndComponents())
                if (type.IsInstanceOfType(o)) found.Add(o);
            lock (cache)
                foreach (Object o in cache.Values)
                    if (o && type.IsInstanceOfType(o) && !found.Contains(o)) found.Add(o);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }
}

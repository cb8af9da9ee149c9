// Stand-in for UnityEngine's asset types, Resources and AssetBundle (engine stand-in; written from the game's callers).
// Resources reads Assets/Resources/<path>.*: a .txt prefab (scene text) gives a GameObject, an empty placeholder
// gives a blank asset of its kind. An AssetBundle is a zip file whose entries are looked up without regard to case.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes { get { return data; } }
        public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    public enum TextureFormat { ARGB32, RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
        /// <summary>
        /// Does nothing in this stub; Unity copies screen pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply(bool updateMipmaps) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetColor(string name, Color c) { colors[name] = c; }
    }

    public class Font : Object { }
    public class AudioClip : Object { public float length; }
    public class PhysicMaterial : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!cache.TryGetValue(path, out asset) || asset.destroyed)
            {
                string dir = Path.Combine(Engine.AssetsPath, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault()
                    : null;
                if (file == null) return null;
                asset = ReadAsset(Path.GetFileName(file), File.ReadAllBytes(file));
                cache[path] = asset;
            }
            return Pick(asset, type);
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Engine.AssetsPath, "Resources", path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(o => o != null).ToArray();
        }

        internal static Object Pick(Object asset, Type type)
        {
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Makes the asset a file holds, by its extension.</summary>
        internal static Object ReadAsset(string fileName, byte[] data)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            Object asset;
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt":
                case ".prefab":
                    asset = SceneReader.Build(new UTF8Encoding(false).GetString(data).Split('\n'), true).FirstOrDefault();
                    break;
                case ".wav": case ".mp3": case ".ogg": asset = new AudioClip(); break;
                // This stub gives a 1 by 1 texture whatever the file holds; Unity decodes the
                // image at its real size.
                case ".png": case ".jpg": asset = new Texture2D(1, 1); break;
                case ".mat": asset = new Material(); break;
                case ".ttf": asset = new Font(); break;
                case ".physicmaterial": asset = new PhysicMaterial(); break;
                default: asset = new TextAsset(data); break;
            }
            if (asset != null) asset.name = name;
            return asset;
        }
    }

    public class AssetBundle : Object
    {
        ZipArchive zip;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path)
        {
            try { return new AssetBundle { zip = ZipFile.OpenRead(path), name = Path.GetFileName(path) }; }
            catch (Exception e) { Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")"); return null; }
        }

        ZipArchiveEntry Entry(string name)
        {
            return zip?.Entries.FirstOrDefault(e => string.Equals(e.FullName, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Contains(string name) { return Entry(name) != null; }
        public string[] GetAllAssetNames() { return zip.Entries.Select(e => e.FullName.ToLowerInvariant()).ToArray(); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type)
        {
            if (!loaded.TryGetValue(name, out Object asset))
            {
                ZipArchiveEntry entry = Entry(name);
                if (entry == null) return null;
                using (Stream s = entry.Open())
                using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); asset = Resources.ReadAsset(entry.Name, m.ToArray()); }
                loaded[name] = asset;
            }
            return Resources.Pick(asset, type);
        }

        /// <summary>
        /// unloadAllLoadedObjects is ignored, so assets already loaded stay alive; in Unity, true
        /// destroys them along with the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { zip?.Dispose(); zip = null; }
    }
}

// Stand-in for Unity's asset side: Resources (text assets read from src/Assets/Resources, everything else a
// blank placeholder), WWW (file:// from disk; http(s) to the host:port of the GAME_HTTP_HOST setting),
// WWWForm, AssetBundle, and the asset types the code names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object found;
            if (s_Cache.TryGetValue(key, out found) && found) return found;
            found = Make(path, systemTypeInstance);
            s_Cache[key] = found;
            return found;
        }

        static Object Make(string path, Type type)
        {
            string file = TextFile(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = Last(path) };
            if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path);
                return Placeholder.CanMake(type) ? prefab.GetComponent(type) : null;
            }
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object o = (Object)Activator.CreateInstance(type);
                o.name = Last(path);
                return o;
            }
            return null;
        }

        static GameObject Prefab(string path)
        {
            Object found;
            if (s_Cache.TryGetValue(path, out found) && found) return (GameObject)found;
            GameObject prefab = Placeholder.MakePrefab(path);
            s_Cache[path] = prefab;
            return prefab;
        }

        static string TextFile(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (!f.EndsWith(".meta")) return f;
            }
            return null;
        }

        static string Last(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { s_Cache.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW
    {
        byte[] m_Bytes;
        string m_Error;
        readonly string m_Url;

        /// <summary>The GAME_HTTP_HOST setting (host:port on this machine), or null.</summary>
        internal static string HttpHost
        {
            get
            {
                string h = Environment.GetEnvironmentVariable("GAME_HTTP_HOST");
                return string.IsNullOrEmpty(h) ? null : h;
            }
        }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            m_Url = url;
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) ReadFile(url);
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) Request(url, form);
                else m_Error = "Unsupported URL";
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        void ReadFile(string url)
        {
            string path = Uri.UnescapeDataString(url.Substring(url.IndexOf(':') + 1));
            while (path.StartsWith("//")) path = path.Substring(1);
            if (!File.Exists(path))
            {
                // missing art (a bundle, texture, sound, material) is a blank placeholder; missing data is an error
                if (!IsData(path)) m_Bytes = new byte[0];
                else m_Error = "Couldn't open file " + path;
                return;
            }
            m_Bytes = File.ReadAllBytes(path);
        }

        static bool IsData(string path)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            return ext == ".csv" || ext == ".xml" || ext == ".data" || ext == ".txt" || ext == ".json" || ext == "";
        }

        void Request(string url, WWWForm form)
        {
            string host = HttpHost;
            if (host == null)
            {
                m_Error = "Cannot resolve destination host";
                return;
            }
            Uri u = new Uri(url);
            string target = "http://" + host + u.PathAndQuery;
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(5);
                HttpResponseMessage response = form == null
                    ? client.GetAsync(target).Result
                    : client.PostAsync(target, new FormUrlEncodedContent(form.m_Fields)).Result;
                m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public bool isDone { get { return true; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.name = Path.GetFileNameWithoutExtension(m_Url);
                return t;
            }
        }

        /// <summary>A bundle whose main asset is a blank one named after the file.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Error != null) return null;
                string ext = Path.GetExtension(m_Url).ToLowerInvariant();
                Type main = ext == ".mat" ? typeof(Material) : (ext == ".ogg" || ext == ".mp3" || ext == ".ms" ? typeof(AudioClip) : typeof(Object));
                return new AssetBundle(Path.GetFileNameWithoutExtension(m_Url), main);
            }
        }
    }

    public class AssetBundle : Object
    {
        readonly Type m_MainType;

        internal AssetBundle(string mainName, Type mainType)
        {
            name = mainName;
            m_MainType = mainType;
        }

        /// <summary>A blank asset of the bundle's kind: a material, a sound, or a prefab.</summary>
        public Object mainAsset { get { return Resources.Load(name, m_MainType); } }

        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Resources.Load(name, type)); }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_Asset;

        internal AssetBundleRequest(Object asset) { m_Asset = asset; }

        public Object asset { get { return m_Asset; } }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { color = Color.white; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            shader = source.shader;
        }

        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public Shader shader { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }

        public Mesh() { vertices = new Vector3[0]; }

        public void RecalculateNormals() { }
    }

    public sealed class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }
}

// Stand-in for Unity's asset loading (UnityEngine: Resources, TextAsset, ScriptableObject, AssetBundle, WWW, WWWForm),
// not the engine itself. Resources.Load reads the Resources data folder beside the binaries: a file there becomes a
// TextAsset; anything else (missing art) is a blank placeholder of the asked type. WWW reads file:// from the file
// system and http(s):// through HttpClient. An asset bundle's bytes are not Unity's, so a bundle stands in for one
// holding a blank object of each kind named after its file; a missing local bundle file (.unity3d) is such a blank
// bundle too (missing art is a blank placeholder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() { m_Bytes = new byte[0]; }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return WWW.Decode(m_Bytes); } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var t in a.GetTypes())
                    if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            return null;
        }

        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + "|" + path;
            Object o;
            if (s_Loaded.TryGetValue(key, out o) && o != null) return o;
            string file = FindFile(path);
            if (file != null && (systemTypeInstance == typeof(Object) || typeof(TextAsset).IsAssignableFrom(systemTypeInstance)))
                o = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            else
                o = Blank(systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance, Path.GetFileName(path));
            if (o != null) s_Loaded[key] = o;
            return o;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true, progress = 1f }; }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
            return r;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var l = new List<Object>();
            var dir = Path.Combine(Application.resourcesPath, path ?? "");
            if (Directory.Exists(dir) && (systemTypeInstance == typeof(Object) || typeof(TextAsset).IsAssignableFrom(systemTypeInstance)))
                foreach (var f in Directory.GetFiles(dir))
                    l.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f)));
            return l.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type) { return new List<Object>(Object.FindAll(type, true)).ToArray(); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in Object.FindAll(typeof(T), true)) l.Add((T)o);
            return l.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
        public static void UnloadAsset(Object assetToUnload) { }

        static string FindFile(string path)
        {
            string root = Application.resourcesPath;
            string full = Path.Combine(root, path);
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return f;
            return null;
        }

        // a blank placeholder of the asked type: for a prefab, a placeholder object outside the scene
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject)) { var g = new GameObject(name, true); g.m_UEPlaceholder = true; return g; }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name, true);
                g.m_UEPlaceholder = true;
                return g.AddComponent(type, false);
            }
            Object o;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
            else if (type == typeof(RenderTexture)) o = new RenderTexture(2, 2, 0);
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { o = (Object)RuntimeHelpers.GetUninitializedObject(type); }
            }
            o.name = name;
            return o;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // the bytes are not Unity's: the bundle stands in for one holding a blank object of each kind, named after its file
    public sealed class AssetBundle : Object
    {
        static readonly Type[] s_Kinds = { typeof(GameObject), typeof(Texture2D), typeof(Material), typeof(Mesh), typeof(AudioClip), typeof(TextAsset) };
        readonly Dictionary<string, Object> m_Objects = new Dictionary<string, Object>();
        byte[] m_Bytes;

        internal AssetBundle(string name, byte[] bytes) { this.name = name; m_Bytes = bytes ?? new byte[0]; }

        Object Get(string assetName, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            string key = type.FullName + "|" + assetName;
            Object o;
            if (m_Objects.TryGetValue(key, out o)) return o;
            o = type == typeof(TextAsset) ? new TextAsset(assetName, m_Bytes) : Resources.Blank(type, assetName);
            m_Objects[key] = o;
            return o;
        }

        public Object mainAsset { get { return Get(name, typeof(GameObject)); } }
        public bool Contains(string name) { return true; }
        public Object Load(string name) { return Get(name, typeof(Object)); }
        public Object Load(string name, Type type) { return Get(name, type); }
        public T Load<T>(string name) where T : Object { return (T)Get(name, typeof(T)); }
        public Object LoadAsset(string name) { return Load(name); }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return Load<T>(name); }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Get(name, type), isDone = true, progress = 1f }; }

        public Object[] LoadAll()
        {
            var l = new List<Object>();
            foreach (var t in s_Kinds) l.Add(Get(name, t));
            return l.ToArray();
        }

        public Object[] LoadAll(Type type) { return new[] { Get(name, type) }; }
        public Object[] LoadAllAssets() { return LoadAll(); }
        public Object[] LoadAllAssets(Type type) { return LoadAll(type); }
        public string[] GetAllAssetNames() { return new[] { name }; }
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) m_Objects.Clear(); }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = new AssetBundle("", binary), isDone = true, progress = 1f };
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle("", binary); }

        public static AssetBundle CreateFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path));
        }

        public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly string m_Boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool m_Multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? "")));
            m_FileNames.Add(null); m_Types.Add(null);
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_FileNames.Add(fileName); m_Types.Add(mimeType);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (!m_Multipart)
                {
                    var sb = new StringBuilder();
                    foreach (var f in m_Fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    var head = new StringBuilder();
                    head.Append("--").Append(m_Boundary).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"").Append(m_Fields[i].Key).Append('"');
                    if (m_FileNames[i] != null) head.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
                    head.Append("\r\n");
                    if (m_Types[i] != null) head.Append("Content-Type: ").Append(m_Types[i]).Append("\r\n");
                    head.Append("\r\n");
                    var hb = Encoding.UTF8.GetBytes(head.ToString());
                    ms.Write(hb, 0, hb.Length);
                    ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                var end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_Bundle;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null) { }
        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDict(headers)) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Start(url, postData, headers);
        }

        static Dictionary<string, string> ToDict(Hashtable h)
        {
            if (h == null) return null;
            var d = new Dictionary<string, string>();
            foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
            return d;
        }

        void Start(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (string.IsNullOrEmpty(url)) { Finish(null, "Empty URL"); return; }
            string lower = url.ToLowerInvariant();
            if (lower.StartsWith("http://") || lower.StartsWith("https://"))
            {
                Task.Run(async () =>
                {
                    try
                    {
                        var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                        if (postData != null) req.Content = new ByteArrayContent(postData);
                        if (headers != null)
                            foreach (var kv in headers)
                                if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                                {
                                    req.Content.Headers.Remove(kv.Key);
                                    req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                                }
                        using (var resp = await s_Http.SendAsync(req))
                        {
                            var body = await resp.Content.ReadAsByteArrayAsync();
                            foreach (var h in resp.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                            foreach (var h in resp.Content.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                            Finish(body, resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase);
                        }
                    }
                    catch (Exception e) { Finish(null, e.InnerException != null ? e.InnerException.Message : e.Message); }
                });
                return;
            }
            string path = FilePath(url);
            if (path == null) { Finish(null, "Unsupported URL"); return; }
            try
            {
                if (!File.Exists(path))
                {
                    // missing art is a blank placeholder: an absent asset bundle (.unity3d) loads as an empty one
                    if (path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase)) { Finish(new byte[0], null); return; }
                    Finish(null, "Couldn't open file " + path);
                    return;
                }
                Finish(File.ReadAllBytes(path), null);
            }
            catch (Exception e) { Finish(null, e.Message); }
        }

        static string FilePath(string url)
        {
            string p;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) p = url.Substring(7);
            else if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase)) p = url.Substring(11);
            else if (Path.IsPathRooted(url)) p = url;
            else return null;
            p = Uri.UnescapeDataString(p);
            if (p.StartsWith("//")) p = p.Substring(1);
            if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
            return p;
        }

        void Finish(byte[] bytes, string error)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        internal static string Decode(byte[] b)
        {
            if (b == null) return "";
            var s = Encoding.UTF8.GetString(b);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public float uploadProgress { get { return m_Done ? 1f : 0f; } }
        public int bytesDownloaded { get { return m_Done ? m_Bytes.Length : 0; } }
        public int size { get { return m_Done ? m_Bytes.Length : 0; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { return m_Done ? Decode(m_Bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }
        public ThreadPriority threadPriority { get; set; }

        string Stem { get { return Path.GetFileNameWithoutExtension(FilePath(url) ?? new Uri(url).AbsolutePath); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null) return null;
                if (m_Bundle == null) m_Bundle = new AssetBundle(Stem, m_Bytes);
                return m_Bundle;
            }
        }

        public AudioClip audioClip { get { return GetAudioClip(true); } }
        public AudioClip GetAudioClip(bool threeD) { return m_Done && m_Error == null ? new AudioClip { name = Stem } : null; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return GetAudioClip(threeD); }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { if (m_Done && m_Error == null) tex.LoadImage(m_Bytes); }

        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
        public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
    }
}

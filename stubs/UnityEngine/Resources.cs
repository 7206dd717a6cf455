// Stand-in for Unity's asset loading (UnityEngine: Resources, TextAsset, AssetBundle, WWW), not the engine itself.
// WWW reads file:// from the file system and http(s):// through HttpClient. An asset bundle's bytes are not Unity's,
// so a bundle stands in for one holding a blank object of each kind named after its file; a missing local bundle file
// (.unity3d) is such a blank bundle too (missing art is a blank placeholder).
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
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public string text { get { return WWW.Decode(m_Bytes); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>
        /// Nothing is unloaded here, and the returned operation is already finished. Unity's call
        /// is asynchronous and actually frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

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

        public Object[] LoadAll()
        {
            var l = new List<Object>();
            foreach (var t in s_Kinds) l.Add(Get(name, t));
            return l.ToArray();
        }

        /// <summary>
        /// True only clears the cache, so later loads make fresh blanks while objects already
        /// handed out stay alive. False does nothing here, whereas Unity frees the bundle's data,
        /// and true also destroys the loaded objects.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) m_Objects.Clear(); }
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

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Start(url, postData, headers);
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
        /// <summary>
        /// Progress jumps straight from 0 to 1 when the request finishes, unlike Unity, which
        /// reports the download fraction in between.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { return m_Done ? Decode(m_Bytes) : ""; } }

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
        /// <summary>
        /// The threeD flag and the downloaded bytes are both ignored: a blank clip named after the
        /// file comes back. Unity decodes the audio data instead.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) { return m_Done && m_Error == null ? new AudioClip { name = Stem } : null; }

        /// <summary>
        /// Dispose does nothing here, so an HTTP request that is still running carries on and still
        /// fills in the result. Unity's Dispose aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
    }
}

// Stand-in for Unity's rendering classes (UnityEngine: Camera, Renderer, Material, Shader, Texture, Mesh, Sprite,
// Light, lightmaps, quality and render settings, terrain), not the engine itself: nothing is drawn;
// they hold the values set on them. Camera does the real projection maths between world, viewport and screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Camera maps points between world, viewport and screen space by chaining worldToCameraMatrix,
    /// a projection built from its own fields, and pixelRect, which scales rect by the Screen size;
    /// the screen methods all go through the viewport ones. For example, with rect (0,0,1,1) on an
    /// 800×600 screen, viewport (0.5,0.5) becomes screen (400,300). Renderer keeps one material
    /// array, and reading material or materials swaps the shared entries for instance copies. Most
    /// other classes here only hold what is set on them.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Nothing = 4 }

    public class Camera : Behaviour
    {
        internal static Camera s_Main;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public Rect pixelRect
        {
            get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        /// <summary>
        /// The setter ignores its value in this stub, unlike Unity, where setting aspect overrides
        /// the ratio; here aspect always comes from pixelRect, or is 1 when its height is 0.
        /// </summary>
        public float aspect { get { var r = pixelRect; return r.height != 0 ? r.width / r.height : 1f; } set { } }

        public static Camera main
        {
            get
            {
                if (s_Main != null && s_Main.isActiveAndEnabled && s_Main.gameObject.CompareTag("MainCamera")) return s_Main;
                s_Main = null;
                foreach (var o in Object.FindAll(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.gameObject.CompareTag("MainCamera")) { s_Main = c; break; }
                }
                return s_Main;
            }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }

        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                    return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            // Assignments are ignored in this stub, unlike Unity, where a set projection replaces
            // the one built from the camera's fields; here the getter always rebuilds it.
            set { }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = worldToCameraMatrix.MultiplyPoint3x4(position);
            float depthAlong = -v.z;
            var clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            if (orthographic) w = 1f;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, depthAlong);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f, d = position.z;
            Vector3 view;
            if (orthographic) view = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, -d);
            else
            {
                float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
                view = new Vector3(nx * d * t * aspect, ny * d * t, -d);
            }
            return cameraToWorldMatrix.MultiplyPoint3x4(view);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.width != 0 ? (position.x - r.x) / r.width : 0f, r.height != 0 ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var b = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(a, b - a);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapTilingOffset { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        // as in Unity, reading material gives this renderer its own copy of the shared one
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                if (m_Materials[0] == null) m_Materials[0] = new Material(Shader.Find("Diffuse"));
                else if (!m_Materials[0].m_Instance) m_Materials[0] = new Material(m_Materials[0]) { m_Instance = true };
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                    if (m_Materials[i] != null && !m_Materials[i].m_Instance) m_Materials[i] = new Material(m_Materials[i]) { m_Instance = true };
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value ?? new Material[0]; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Bounds localBounds { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader carrying that name, unlike Unity, where Find returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal bool m_Instance;
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string key, T def) { object v; return m_Props.TryGetValue(key, out v) && v is T ? (T)v : def; }

        public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Props[propertyName + "_ST_scale"] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST_scale", Vector2.one); }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            m_Pixels = new Color32[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }

        public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }

        /// <summary>
        /// Does nothing in this stub; in Unity, Apply uploads the pixels set on the texture to the
        /// GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        public int depth { get; set; }

        public void Release() { }
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public enum LightType { Directional = 1, Point = 2 }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;

        public static Light[] GetLights(LightType type, int layer)
        {
            var l = new List<Light>();
            foreach (var o in Object.FindAll(typeof(Light), false))
            {
                var li = (Light)o;
                if (li.type == type && li.gameObject.layer == layer) l.Add(li);
            }
            if (l.Count == 0)
            {
                // the scene (not written here) held the light: a placeholder stands in for it, as GameObject.Find does
                var go = GameObject.NewPlaceholder(type + " Light", null);
                go.layer = layer;
                var li = go.AddComponent<Light>();
                li.type = type;
                l.Add(li);
            }
            return l.ToArray();
        }
    }

    public enum LightmapsMode { }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public sealed class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public sealed class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public sealed class QualitySettings
    {
        static int s_Level = 3;
        public static void SetQualityLevel(int index) { s_Level = index; }
        public static int masterTextureLimit { get; set; }
    }

    // flat ground at the terrain's height
    public sealed class Terrain : Behaviour
    {
        public int lightmapIndex { get; set; } = -1;
    }

}

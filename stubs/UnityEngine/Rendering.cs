// Stand-in for UnityEngine's rendering types: Camera, Screen, Renderer, MeshRenderer, MeshFilter, Mesh, Material,
// Shader, Texture, Texture2D, Font, CharacterInfo, RenderSettings and their enums. They keep the values set on them and
// draw nothing; a camera maps between world and screen points with its own transform, size and viewport rect.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }

    public enum FogMode
    {
        Linear = 1, Exponential = 2, ExponentialSquared = 3
    }

    public enum CameraClearFlags
    {
        Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 960;
        public static float dpi { get { return 160f; } }
    }

    public sealed class Camera : Behaviour
    {
        public float depth;
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).CompareTag("MainCamera")); }
        }

        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { return pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; } }

        // Orthographic projection: world units per pixel = 2 * orthographicSize / pixelHeight.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect r = pixelRect;
            float scale = r.height / (2f * orthographicSize);
            return new Vector3(r.center.x + local.x * scale, r.center.y + local.y * scale, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float scale = 2f * orthographicSize / r.height;
            var local = new Vector3((position.x - r.center.x) * scale, (position.y - r.center.y) * scale, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ScreenToWorldPoint(new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z));
        }
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        Material m_material;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
        public Material sharedMaterial { get { return m_material; } set { m_material = value; } }
        public Material[] sharedMaterials { get { return m_material == null ? new Material[0] : new[] { m_material }; } set { m_material = value.FirstOrDefault(); } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        // Reading material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (m_material != null && !m_material.m_instance)
                {
                    m_material = new Material(m_material) { m_instance = true };
                }
                return m_material;
            }
            set { m_material = value; }
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds b = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds();
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
        public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = uv2 = new Vector2[0];
            colors = new Color[0];
            colors32 = new Color32[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
                b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
        public void MarkDynamic() { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { m_name = name }; }
    }

    public class Material : Object
    {
        [NonSerialized] internal bool m_instance;
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue = -1;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            m_name = source.name + " (Instance)";
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
        }

        Material() { }

        public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
        public Color GetColor(string name) { return color; }
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
        public Texture GetTexture(string name) { return mainTexture; }
        public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex"; }
    }

    public enum FilterMode
    {
        Point, Bilinear, Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat, Clamp
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        Texture2D() { }

        public void Apply() { }
    }

    public struct CharacterInfo
    {
        public int index, size, advance, minX, maxX, minY, maxY;
        public FontStyle style;
        public Vector2 uvBottomLeft, uvBottomRight, uvTopLeft, uvTopRight;
        public int glyphWidth { get { return maxX - minX; } }
        public int glyphHeight { get { return maxY - minY; } }
    }

    // A font without glyph art: every character is a blank box half as wide as the size is high.
    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();
        public Material material;
        public bool dynamic = true;
        public int fontSize = 16;
        public int lineHeight = 16;
        public FontTextureRebuildCallback textureRebuildCallback;
        public static event Action<Font> textureRebuilt;

        public void RequestCharactersInTexture(string characters) { RequestCharactersInTexture(characters, 0, FontStyle.Normal); }
        public void RequestCharactersInTexture(string characters, int size) { RequestCharactersInTexture(characters, size, FontStyle.Normal); }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool HasCharacter(char c) { return true; }
        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size > 0 ? size : fontSize;
            info = new CharacterInfo { index = ch, size = s, style = style, advance = s / 2, maxX = s / 2, maxY = s };
            return true;
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float flareFadeSpeed = 3f, flareStrength = 1f, haloStrength = 0.5f;
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Material skybox;
    }
}

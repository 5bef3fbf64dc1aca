// Stand-in for UnityEngine's rendering types: Camera, Screen, Renderer, MeshRenderer, MeshFilter, Mesh, Material,
// Shader, Font, CharacterInfo, RenderSettings and their enums. They keep the values set on them
// and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum FontStyle
    {
        Normal
    }

    public enum FogMode
    {
        ExponentialSquared = 3
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, starting at 960; in Unity Screen.height is read-only and reports the real
        /// screen or window height.
        /// </summary>
        public static int height { get; set; } = 960;
    }

    public sealed class Camera : Behaviour
    {
        public float depth { get; set; }
        /// <summary>
        /// Starts orthographic here; a camera added in Unity starts in perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;

        // The first enabled camera tagged "MainCamera".
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        Material m_material;
        public int sortingOrder { get; set; }

        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public Material sharedMaterial { get => m_material; set => m_material = value; }

        // Reading material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (m_material != null && !m_material.m_instance)
                    m_material = new Material(m_material) { m_instance = true };
                return m_material;
            }
            set => m_material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;

        public Mesh mesh { get => m_mesh ?? (m_mesh = new Mesh()); set => m_mesh = value; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            var b = new Bounds(vertices.Length == 0 ? Vector3.zero : vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
                b.Encapsulate(v);
            bounds = b;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity's Shader.Find returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { m_name = name };
    }

    // Keeps its shader properties by name.
    public class Material : Object
    {
        [NonSerialized] internal bool m_instance;
        Dictionary<string, object> m_properties = new Dictionary<string, object>();
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            m_name = source.name + " (Instance)";
            shader = source.shader;
            m_properties = new Dictionary<string, object>(source.m_properties);
        }

        Material() { }

        object Get(string name, object fallback) => m_properties.TryGetValue(name, out object value) ? value : fallback;
        public void SetFloat(string name, float value) => m_properties[name] = value;
        public float GetFloat(string name) => (float)Get(name, 0f);
    }

    public struct CharacterInfo
    {
        public int advance, minX, maxX, minY, maxY;
        public Vector2 uvBottomLeft, uvBottomRight, uvTopLeft, uvTopRight;
    }

    // A font without glyph art: every character is a blank box half as wide as the size is high.
    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();
        public int fontSize { get; set; } = 16;
        public FontTextureRebuildCallback textureRebuildCallback { get; set; }

        /// <summary>
        /// Does nothing in this stub, so no font texture is ever rebuilt; Unity adds the characters
        /// to the font texture here.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
        /// <summary>
        /// Always true here; Unity returns false for a character not yet in the font texture.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            int s = size > 0 ? size : fontSize;
            info = new CharacterInfo { advance = s / 2, maxX = s / 2, maxY = s };
            return true;
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float flareStrength { get; set; } = 1f;
        public static float haloStrength { get; set; } = 0.5f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Material skybox { get; set; }
    }
}

// Stand-in for UnityEngine's rendering (the engine is not available here): nothing is drawn; renderers, materials, meshes, lights, displays and render settings keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags] public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1 }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are dropped here; Unity's texture keeps them as its size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Object { }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Texture, rect and pivot are ignored here, unlike in Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, (Vector2 offset, Vector2 scale)> m_Textures = new Dictionary<string, (Vector2, Vector2)>();

        /// <summary>
        /// The shader is dropped here; Unity keeps it as the material's shader.
        /// </summary>
        public Material(Shader shader) { }

        internal Material(Material source)
        {
            name = source.name;
            globalIlluminationFlags = source.globalIlluminationFlags;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, (Vector2, Vector2)>(source.m_Textures);
        }

        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; }

        public Color GetColor(string name) => m_Colors.TryGetValue(name, out var c) ? c : Color.clear;
        public void SetColor(string name, Color value) => m_Colors[name] = value;
        (Vector2 offset, Vector2 scale) Tex(string name) => m_Textures.TryGetValue(name, out var t) ? t : (Vector2.zero, Vector2.one);
        public Vector2 GetTextureOffset(string name) => Tex(name).offset;
        public Vector2 GetTextureScale(string name) => Tex(name).scale;
        public void SetTextureOffset(string name, Vector2 value) => m_Textures[name] = (value, Tex(name).scale);
        public void SetTextureScale(string name, Vector2 value) => m_Textures[name] = (Tex(name).offset, value);
    }

    public class Renderer : Component
    {
        Material m_Material;
        bool m_OwnMaterial;
        internal Color m_Emissive = Color.black;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_OwnMaterial = false; } }

        public Material material
        {
            get
            {
                if (!m_OwnMaterial && m_Material != null) { m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; m_OwnMaterial = true; }
                return m_Material;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Normals = new Vector3[0];
        List<int[]> m_Triangles = new List<int[]>();

        public Mesh() { }
        internal Mesh(Mesh source) { name = source.name; m_Normals = source.normals; m_Triangles = source.m_Triangles.Select(t => (int[])t.Clone()).ToList(); }

        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
        public int subMeshCount => m_Triangles.Count;
        public int[] GetTriangles(int submesh) => (int[])m_Triangles[submesh].Clone();

        /// <summary>
        /// Missing submeshes are added here; Unity reports an error when submesh is not below
        /// subMeshCount.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh)
        {
            while (m_Triangles.Count <= submesh) m_Triangles.Add(new int[0]);
            m_Triangles[submesh] = (int[])triangles.Clone();
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_OwnMesh;

        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_OwnMesh = false; } }

        public Mesh mesh
        {
            get
            {
                if (!m_OwnMesh && m_Mesh != null) { m_Mesh = new Mesh(m_Mesh); m_OwnMesh = true; }
                return m_Mesh;
            }
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public static class RenderSettings
    {
        static RenderSettings() => Engine.OnReset(Clear);
        static void Clear() { fog = false; fogColor = Color.gray; fogDensity = 0.01f; skybox = null; }

        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static Material skybox { get; set; }
    }

    public static class DynamicGI
    {
        public static void SetEmissive(Renderer renderer, Color color) => renderer.m_Emissive = color;

        // Host's part: the emissive colour last given to a renderer.
        public static Color GetEmissive(Renderer renderer) => renderer.m_Emissive;
    }

    public class Display
    {
        static Display() => Engine.OnReset(() => displays = new[] { new Display { active = true } });

        public static Display[] displays = { new Display { active = true } };

        public bool active { get; private set; }
        public void Activate() => active = true;
    }
}

// Stand-in for UnityEngine's rendering types: they keep state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name. Unity returns null when no shader of
        /// that name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public virtual int width { get; protected set; }

        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[Math.Max(0, width * height)];
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels.Length == 0 ? Color.clear : m_Pixels[y * width + x];
        }

        // Nothing is rendered: the pixels read back are blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px >= 0 && py >= 0 && px < width && py < height) m_Pixels[py * width + px] = Color.clear;
                }
        }

        /// <summary>
        /// Does nothing in this stub. Unity uploads the changed pixels to the GPU here.
        /// </summary>
        public void Apply() { }

        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public RenderTextureFormat format { get; private set; }

        /// <summary>
        /// Makes a new texture on each call, and ReleaseTemporary does nothing. Unity reuses
        /// textures from a pool and frees them on release.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        // A material made without a shader gets a blank one, as a renderer's material always has a shader.
        public Material(Shader shader) { this.shader = shader ?? new Shader(); }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            foreach (KeyValuePair<string, object> p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) { m_Properties[name] = value; }

        public void SetColor(string name, Color value)
        {
            if (name == "_Color") color = value;
            else m_Properties[name] = value;
        }

        public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }

        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material((Shader)null);
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Bounds bounds
        {
            get
            {
                Vector3[] v = vertices;
                if (v.Length == 0) return new Bounds();
                Bounds b = new Bounds(v[0], Vector3.zero);
                foreach (Vector3 p in v) b.Encapsulate(p);
                return b;
            }
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh mesh
        {
            // Returns the same mesh that sharedMesh holds, and makes one only when none is set.
            // Unity copies the assigned mesh on the first read.
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public class Renderer : Component
    {
        Material m_SharedMaterial;
        [NonSerialized] bool m_OwnMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_OwnMaterial = false;
            }
        }

        // Like Unity, the first use makes a copy of the shared material that belongs to this renderer.
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    m_SharedMaterial = m_SharedMaterial == null ? new Material((Shader)null) : new Material(m_SharedMaterial);
                    m_OwnMaterial = true;
                }
                return m_SharedMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                m_OwnMaterial = true;
            }
        }

        // The mesh of the object (a unit cube when there is none), in world space.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Vector3 c = local.center, e = local.extents;
                Bounds world = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;

        public Font font { get; set; }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; }

        public static Matrix4x4 matrix { get; set; }

        /// <summary>
        /// These draw calls do nothing in this stub. Unity draws the gizmos in the scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

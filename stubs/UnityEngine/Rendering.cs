// Plain stand-in for the Unity engine: renderers, materials and cameras; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        public Material material
        {
            get
            {
                if (sharedMaterial.m_owner != this) sharedMaterial = new Material(sharedMaterial) { m_owner = this };
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = new Material(value) { m_owner = this };
            }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.localScale); }
        }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        internal bool Intersects(Bounds other)
        {
            Vector3 d = center - other.center;
            Vector3 s = (size + other.size) / 2;
            return Mathf.Abs(d.x) < s.x && Mathf.Abs(d.y) < s.y && Mathf.Abs(d.z) < s.z;
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            var copy = new Vector3[m_positions.Length];
            Array.Copy(positions, copy, Math.Min(positions.Length, copy.Length));
            m_positions = copy;
        }

        public Vector3 GetPosition(int index)
        {
            return m_positions[index];
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        internal Renderer m_owner;
        Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        public Color color { get; set; } = new Color(1, 1, 1, 1);

        public Material(Shader shader)
        {
            name = shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
            m_floats = new Dictionary<string, float>(source.m_floats);
        }

        public Vector4 GetVector(string name)
        {
            return m_vectors.GetValueOrDefault(name);
        }

        public void SetVector(string name, Vector4 value)
        {
            m_vectors[name] = value;
        }

        public float GetFloat(string name)
        {
            return m_floats.GetValueOrDefault(name);
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Array.Find(Object.FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera")); }
        }

        // A perspective camera with a vertical field of view of 60 degrees on a 1920 x 1080 screen.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(30 * Mathf.Deg2Rad);
            var direction = new Vector3((pos.x / 1920 * 2 - 1) * tan * 1920 / 1080, (pos.y / 1080 * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }
}

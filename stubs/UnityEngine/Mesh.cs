// Stand-in for the engine (UnityEngine): meshes and renderers as plain data holders; no drawing.
using System;

namespace UnityEngine
{
    /// <summary>Vertex data; arrays are copied in and out, as the engine does.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Color32[] cols = new Color32[0];
        int[] tris = new int[0];

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public Color32[] colors32 { get { return (Color32[])cols.Clone(); } set { cols = (Color32[])value.Clone(); } }
        public Color[] colors { get { return Array.ConvertAll(cols, c => (Color)c); } set { cols = Array.ConvertAll(value, c => (Color32)c); } }
        public int vertexCount { get { return verts.Length; } }

        /// <summary>Triangles must index existing vertices.</summary>
        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set
            {
                // Out-of-range indices throw an ArgumentException in this stub, whereas Unity logs
                // an error and leaves the triangles unassigned.
                foreach (int i in value)
                    if (i < 0 || i >= verts.Length) throw new ArgumentException("Mesh.triangles: index " + i + " out of " + verts.Length + " vertices");
                tris = (int[])value.Clone();
            }
        }

        public Bounds bounds
        {
            get
            {
                if (verts.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 min = verts[0], max = verts[0];
                foreach (Vector3 v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public void Clear() { Clear(true); }

        /// <summary>
        /// keepVertexLayout is ignored in this stub and every array is always emptied; Unity uses
        /// it to decide whether the vertex attribute layout is kept.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0];
            norms = new Vector3[0];
            uvs = new Vector2[0];
            cols = new Color32[0];
            tris = new int[0];
        }

        /// <summary>
        /// Does nothing in this stub; in Unity it marks the mesh as one that will be updated often.
        /// </summary>
        public void MarkDynamic() { }
        public void RecalculateBounds() { }
        /// <summary>
        /// Every normal is set to Vector3.back in this stub, unlike Unity, which derives the
        /// normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { norms = Array.ConvertAll(verts, v => Vector3.back); }

        internal Mesh Copy()
        {
            Mesh m = (Mesh)ShallowClone();
            m.name = name + " Instance";
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared, instance;

        public Mesh sharedMesh { get { return shared; } set { shared = value; } }

        /// <summary>
        /// The filter's own mesh: made on first use, or copied from the shared mesh so that
        /// changing it leaves the shared one alone.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (shared == null || shared != instance) shared = instance = shared == null ? new Mesh() : shared.Copy();
                return shared;
            }
            set { shared = instance = value; }
        }
    }

    public enum ShadowCastingMode { Off, On }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        Material[] instances;

        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public bool useLightProbes;
        public Transform lightProbeAnchor;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; }
        }

        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }

        /// <summary>The renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (instances == null || instances.Length != shared.Length || Array.Exists(shared, m => Array.IndexOf(instances, m) < 0))
                {
                    instances = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    shared = (Material[])instances.Clone();
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instances = (Material[])value.Clone(); }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }

        /// <summary>
        /// In this stub only the enabled flag and the active state decide this, while Unity reports
        /// whether any camera currently renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Bounds b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                // Rotation is ignored in this stub, which only moves and scales the local box,
                // whereas Unity returns the world axis-aligned box enclosing the rotated mesh.
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public Mesh sharedMesh;
        public Bounds localBounds;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
    }

    /// <summary>A line through points; the points and widths are kept for reading back.</summary>
    public sealed class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public Vector3[] positions = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
}

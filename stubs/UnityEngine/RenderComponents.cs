// Stand-in for Unity's renderers, Camera (pinhole projection), Screen, Gizmos and GUILayout (values kept, nothing drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        // Materials this renderer cloned for itself (what .material and .materials hand out).
        readonly HashSet<Material> instances = new HashSet<Material>();

        [field: SerializeField] public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Instance(i); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; }
        }

        Material Instance(int i)
        {
            Material m = m_Materials[i];
            if (m != null && !instances.Contains(m))
            {
                m = new Material(m) { name = m.name + " (Instance)" };
                m_Materials[i] = m;
                instances.Add(m);
            }
            return m;
        }

        // World-space box of what is drawn: the transform's scale around its position (a unit mesh).
        internal virtual Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        /// <summary>True while an enabled camera whose culling mask has this layer has the renderer's box in view.</summary>
        public bool isVisible
        {
            // This stub works out the answer from geometry on every read, while Unity sets it
            // during rendering, so in Unity it changes only after a frame is drawn and Scene view
            // cameras count as well.
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                Bounds b = WorldBounds();
                foreach (Camera cam in Camera.allCameras)
                    if ((cam.cullingMask & (1 << gameObject.layer)) != 0 && cam.Sees(b)) return true;
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3>();

        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;
        [field: SerializeField] public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < Math.Min(positions.Length, m_Positions.Count); i++) m_Positions[i] = positions[i]; }

        internal override Bounds WorldBounds()
        {
            if (m_Positions.Count == 0) return new Bounds(transform.position, Vector3.zero);
            Func<Vector3, Vector3> world = p => useWorldSpace ? p : transform.TransformPoint(p);
            var b = new Bounds(world(m_Positions[0]), Vector3.zero);
            foreach (Vector3 p in m_Positions) b.Encapsulate(world(p));
            b.Expand(Mathf.Max(startWidth, endWidth));
            return b;
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool instanced;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; instanced = false; } }
        // Reading mesh gives this filter its own copy of the shared mesh, as Unity does.
        public Mesh mesh
        {
            get
            {
                if (!instanced) { m_Mesh = m_Mesh != null ? m_Mesh.Copy() : new Mesh(); instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; instanced = true; }
        }
    }

    public sealed class LensFlare : Behaviour
    {
        [field: SerializeField] public float brightness { get; set; } = 1f;
    }

    public sealed class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public bool orthographic { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); } }

        /// <summary>
        /// Both pixel sizes are the whole screen because this stub has no viewport rect; Unity
        /// scales them by the camera's rect, so a camera drawing to part of the screen reports
        /// smaller sizes there.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // Half the height of the view at distance z (in camera space).
        float HalfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(0.5f + p.x / (2f * h * aspect), 0.5f + p.y / (2f * h), p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * p;
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        // Whether a world box overlaps the view (the box's corners in front of the camera, projected).
        internal bool Sees(Bounds b)
        {
            Vector3 lo = b.min, hi = b.max;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue, minZ = float.MaxValue, maxZ = float.MinValue;
            bool inFront = false;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                Vector3 v = WorldToViewportPoint(corner);
                minZ = Mathf.Min(minZ, v.z); maxZ = Mathf.Max(maxZ, v.z);
                if (v.z <= 0f && !orthographic) continue;
                inFront = true;
                minX = Mathf.Min(minX, v.x); maxX = Mathf.Max(maxX, v.x);
                minY = Mathf.Min(minY, v.y); maxY = Mathf.Max(maxY, v.y);
            }
            return inFront && maxZ >= nearClipPlane && minZ <= farClipPlane && maxX >= 0f && minX <= 1f && maxY >= 0f && minY <= 1f;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>0 means unknown, as Unity reports when the device does not tell.</summary>
        public static float dpi { get; set; }
        /// <summary>
        /// The new size applies at once and the fullscreen argument is ignored; Unity switches
        /// resolution only when the current frame finishes.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class GUILayout
    {
        static string clicked;

        /// <summary>Clicks the button labelled <paramref name="text"/>: the next OnGUI pass sees it clicked (nothing is drawn).</summary>
        public static void Click(string text) { clicked = text; }

        /// <summary>
        /// Only the first Button call whose label matches the pending Click returns true, and that
        /// call uses the click up, so a second button with the same label in the same pass gets
        /// false; Unity instead answers a real mouse click.
        /// </summary>
        public static bool Button(string text)
        {
            if (text != clicked) return false;
            clicked = null;
            return true;
        }
    }
}

// Stand-in for Unity's render assets: Texture, Texture2D (pixel buffer, PNG/JPEG size from the header), Sprite, Material, Shader, Mesh.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, PVRTC_RGBA4 = 33 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels = new Color[0];

        Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            // mipChain and linear are ignored, and the stub keeps no mip levels.
            format = textureFormat;
            Reinitialize(width, height);
        }

        TextureFormat format;

        void Reinitialize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        public bool Resize(int width, int height) { Reinitialize(width, height); return true; }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color32[] GetPixels32() { return pixels.Select(c => (Color32)c).ToArray(); }
        public void SetPixels(Color[] colors)
        {
            // This throws on any size other than width*height, including a larger array, whereas
            // Unity rejects only arrays that are too small.
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public void SetPixels32(Color32[] colors) { SetPixels(colors.Select(c => (Color)c).ToArray()); }
        /// <summary>
        /// Apply has nothing to do here because the pixels exist only in this buffer, unlike Unity,
        /// which uploads them to the GPU.
        /// </summary>
        public void Apply() { }

        // 32-bit formats are read into the pixel buffer; compressed formats stay GPU-side in Unity too.
        public void LoadRawTextureData(byte[] data)
        {
            if (format != TextureFormat.RGBA32 && format != TextureFormat.ARGB32) return;
            if (data.Length < pixels.Length * 4) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < pixels.Length; i++)
            {
                int o = i * 4;
                pixels[i] = format == TextureFormat.RGBA32
                    ? new Color32(data[o], data[o + 1], data[o + 2], data[o + 3])
                    : new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]);
            }
        }

        /// <summary>Takes the image's size from its PNG or JPEG header (the pixels are not decoded and stay blank).
        /// Data that is neither leaves an 8x8 texture and returns false, as Unity does.</summary>
        public bool LoadImage(byte[] data)
        {
            if (!ReadImageSize(data, out int w, out int h, out bool jpeg))
            {
                Reinitialize(8, 8);
                return false;
            }
            format = jpeg ? TextureFormat.RGB24 : TextureFormat.RGBA32;
            Reinitialize(w, h);
            return true;
        }

        static int BigEndian16(byte[] d, int i) { return (d[i] << 8) | d[i + 1]; }

        static bool ReadImageSize(byte[] d, out int w, out int h, out bool jpeg)
        {
            w = h = 0;
            jpeg = false;
            if (d == null) return false;
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length >= 24 && d.Take(8).SequenceEqual(png))
            {
                w = (BigEndian16(d, 16) << 16) | BigEndian16(d, 18);
                h = (BigEndian16(d, 20) << 16) | BigEndian16(d, 22);
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            jpeg = true;
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD9)) { i += 2; continue; }
                // Start-of-frame segments (all but DHT, JPG and DAC) hold the height and width.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    if (i + 8 >= d.Length) return false;
                    h = BigEndian16(d, i + 5);
                    w = BigEndian16(d, i + 7);
                    return w > 0 && h > 0;
                }
                i += 2 + BigEndian16(d, i + 2);
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // pivot and pixelsPerUnit are dropped, unlike Unity, whose sprite keeps both.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public sealed class Shader : Object
    {
        Shader() { }
        /// <summary>
        /// Any name gives a new Shader, unlike Unity, which returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>Keeps every property value set on it; one never set reads as a missing property does (clear colour, null).</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        Material() { properties["_Color"] = Color.white; }
        public Material(Shader shader) : this() { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) : this()
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            foreach (var p in source.scales) scales[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) && v is Color c ? c : default(Color); }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? v as Texture : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Color[] m_Colors = new Color[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }

        internal Mesh Copy() { return new Mesh { name = name + " Instance", m_Vertices = m_Vertices, m_Colors = m_Colors }; }
    }
}

// Stand-in for the engine (UnityEngine): textures as plain data holders; no drawing.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Pixels are kept (blank until set); encoded images keep their bytes and PNG size.</summary>
    public class Texture2D : Texture
    {
        byte[] encoded = new byte[0];
        Color32[] pixels;

        public TextureFormat format { get; private set; }

        /// <summary>The blank placeholder that Resources gives for art with no file.</summary>
        Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color32[width * height];
        }

        /// <summary>Keeps the bytes and reads the size from a PNG header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            encoded = data ?? new byte[0];
            if (encoded.Length < 24 || encoded[1] != 'P' || encoded[2] != 'N' || encoded[3] != 'G') return false;
            width = encoded[16] << 24 | encoded[17] << 16 | encoded[18] << 8 | encoded[19];
            height = encoded[20] << 24 | encoded[21] << 16 | encoded[22] << 8 | encoded[23];
            pixels = new Color32[width * height];
            return true;
        }

        public byte[] EncodeToPNG() { return encoded; }
        public Color32[] GetPixels32(int miplevel = 0) { return (Color32[])pixels.Clone(); }
        public Color[] GetPixels(int miplevel = 0) { return Array.ConvertAll(pixels, c => (Color)c); }
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        public void SetPixels(Color[] colors) { pixels = Array.ConvertAll(colors, c => (Color32)c); }
        public void Apply(bool updateMipmaps = true) { }
    }
}

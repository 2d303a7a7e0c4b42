// Stand-in for the engine (UnityEngine): textures as plain data holders; no drawing.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] encoded = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Keeps the bytes and reads the size from a PNG header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            encoded = data ?? new byte[0];
            if (encoded.Length < 24 || encoded[1] != 'P' || encoded[2] != 'N' || encoded[3] != 'G') return false;
            width = encoded[16] << 24 | encoded[17] << 16 | encoded[18] << 8 | encoded[19];
            height = encoded[20] << 24 | encoded[21] << 16 | encoded[22] << 8 | encoded[23];
            return true;
        }

        public byte[] EncodeToPNG() { return encoded; }
        public void Apply() { }
    }
}

// Stand-in for the Unity engine: Texture2D; LoadImage keeps the bytes and takes the size from a PNG header (no pixels are decoded).
namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5 }

    public class Texture2D : Object
    {
        byte[] m_Data;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public bool LoadImage(byte[] data)
        {
            m_Data = data;
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }
}

// Stand-in for Unity's image decoding into textures (UnityEngine.ImageConversion, Texture2D.Apply): reads a PNG's size from its header.
using System;

namespace UnityEngine
{
    public static partial class ImageConversion
    {
        private static readonly byte[] _pngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// Sizes the texture to the PNG in data; false (texture unchanged) when data is no PNG.
        /// </summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (tex == null || data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(_pngSignature))
                return false;
            tex.width = ReadBigEndian(data, 16);
            tex.height = ReadBigEndian(data, 20);
            return true;
        }

        private static int ReadBigEndian(byte[] data, int at) => (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
    }

    public partial class Texture2D
    {
        /// <summary>Nothing to upload: the stand-in has no graphics card.</summary>
        public void Apply() { }
    }
}

// Stand-in for the pixel access of Unity's Texture2D that the editor's header styles use.
namespace UnityEngine
{
    public partial class Texture2D
    {
        private Color[] _pixels;

        public void SetPixel(int x, int y, Color color)
        {
            _pixels ??= new Color[width * height];
            _pixels[y * width + x] = color;
        }
    }
}

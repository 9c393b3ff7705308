// Stand-in for Unity's Texture and Texture2D, not the engine: pixels are kept and sampled, nothing is uploaded.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] _Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _Pixels = new Color[width * height];
        }

        /// <summary>Pixels row by row from the bottom left, as in Unity.</summary>
        public void SetPixels(Color[] colors)
        {
            _Pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }

        public Color GetPixel(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, width - 1);
                y = Mathf.Clamp(y, 0, height - 1);
            }
            return _Pixels[y * width + x];
        }

        /// <summary>Bilinear sample at normalized coordinates, pixel centres at (i + 0.5) / size.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float tx = x - x0, ty = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }
    }
}

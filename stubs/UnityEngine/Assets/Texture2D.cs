// Stand-in for Unity's Texture, Texture2D, Sprite and TextAsset: real pixels, bottom row first, PNG through StbImage.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        Color32[] m_pixels;
        int m_width;
        int m_height;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and mipChain arguments are dropped: pixels are always kept as one Color32
        /// array with no mip levels, unlike Unity, which builds the texture in the given format and
        /// with a mip chain when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            Allocate(width, height);
        }

        void Allocate(int width, int height)
        {
            m_width = width;
            m_height = height;
            m_pixels = new Color32[width * height];
        }

        // Missing art: a blank white placeholder of that size.
        internal static Texture2D Blank(int width, int height)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.SetPixels32(Fill(new Color32(255, 255, 255, 255), width * height));
            return texture;
        }

        static Color32[] Fill(Color32 color, int count)
        {
            Color32[] pixels = new Color32[count];
            for (int i = 0; i < count; i++)
            {
                pixels[i] = color;
            }
            return pixels;
        }

        public override int width
        {
            get { return m_width; }
        }

        public override int height
        {
            get { return m_height; }
        }

        int Index(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_width - 1);
            y = Mathf.Clamp(y, 0, m_height - 1);
            return y * m_width + x;
        }

        public Color GetPixel(int x, int y)
        {
            return m_pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_width && y < m_height)
            {
                m_pixels[y * m_width + x] = color;
            }
        }

        public Color GetPixelBilinear(float u, float v)
        {
            // Unity blends the four nearest pixels, but this stub reads only the one pixel under
            // the point, so u = 0.5 on a 4-pixel-wide texture gives column 2 unblended.
            return GetPixel(Mathf.FloorToInt(u * m_width), Mathf.FloorToInt(v * m_height));
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, m_width, m_height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = m_pixels[(y + j) * m_width + x + i];
                }
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_width, m_height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    m_pixels[(y + j) * m_width + x + i] = colors[j * blockWidth + i];
                }
            }
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            Array.Copy(colors, m_pixels, m_pixels.Length);
        }

        /// <summary>
        /// Empty here, unlike Unity, which uploads the changed pixels to the GPU; reads and writes
        /// share the one array, so changes show without it.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            byte[] rgba = new byte[m_width * m_height * 4];
            for (int y = 0; y < m_height; y++)
            {
                for (int x = 0; x < m_width; x++)
                {
                    Color32 c = m_pixels[(m_height - 1 - y) * m_width + x];
                    int o = (y * m_width + x) * 4;
                    rgba[o] = c.r;
                    rgba[o + 1] = c.g;
                    rgba[o + 2] = c.b;
                    rgba[o + 3] = c.a;
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(rgba, m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        // Replaces the size and pixels with a decoded PNG or JPEG; false when the data is not an image.
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Allocate(image.Width, image.Height);
            for (int y = 0; y < m_height; y++)
            {
                for (int x = 0; x < m_width; x++)
                {
                    int o = ((m_height - 1 - y) * m_width + x) * 4;
                    m_pixels[y * m_width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
                }
            }
            return true;
        }

        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.m_pixels = (Color32[])m_pixels.Clone();
            return copy;
        }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored, unlike Unity, whose Sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public partial class TextAsset : Object
    {
        internal TextAsset(byte[] data)
        {
            text = System.Text.Encoding.UTF8.GetString(data);
        }

        public string text { get; private set; }
    }
}

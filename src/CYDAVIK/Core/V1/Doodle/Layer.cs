using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// One bitmap layer of a document. rect places it in document pixels from the bottom-left
    /// corner; textureRect is the part of the texture it shows.
    /// </summary>
    public class Layer
    {
        public int id { get; set; }
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect { get; set; }
        public bool isHided { get; set; }
        public bool isPaintedCorrectly { get; set; }

        public static Texture2D CreateMonoColorTexture(int width, int height, Color color)
        {
            Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }

        /// <summary>
        /// The colour seen when top is laid over bottom (alpha compositing); clear when both are clear.
        /// </summary>
        public static Color MixPixel(Color top, Color bottom)
        {
            float alpha = top.a + bottom.a * (1f - top.a);
            if (alpha <= 0f)
            {
                return new Color(0f, 0f, 0f, 0f);
            }

            float bottomWeight = bottom.a * (1f - top.a);
            return new Color(
                (top.r * top.a + bottom.r * bottomWeight) / alpha,
                (top.g * top.a + bottom.g * bottomWeight) / alpha,
                (top.b * top.a + bottom.b * bottomWeight) / alpha,
                alpha);
        }

        /// <summary>
        /// A new texture of bottom's size with top laid over it pixel by pixel. The blend is worked out
        /// here rather than by a shader, so material is not used; the callers pass null.
        /// </summary>
        public static Texture2D MergeTwoTextureByShader(Texture2D top, Texture2D bottom, BlendMode mode, Material material)
        {
            Texture2D result = new Texture2D(bottom.width, bottom.height, TextureFormat.ARGB32, false);
            Color[] pixels = bottom.GetPixels();
            int width = Mathf.Min(top.width, bottom.width);
            int height = Mathf.Min(top.height, bottom.height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = y * bottom.width + x;
                    pixels[i] = MixPixel(top.GetPixel(x, y), pixels[i]);
                }
            }
            result.SetPixels(pixels);
            result.Apply();
            return result;
        }
    }
}

// Stand-in for Unity's Texture2D block forms with a mip level: the texture has no mip chain, so level 0 is its pixels.
namespace UnityEngine
{
    public partial class Texture2D
    {
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            return GetPixels(x, y, blockWidth, blockHeight);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            SetPixels(x, y, blockWidth, blockHeight, colors);
        }
    }
}

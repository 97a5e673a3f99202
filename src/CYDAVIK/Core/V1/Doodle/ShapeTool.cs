using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Base of the lines and shapes, drawn from the pixel where the stroke began.
    /// </summary>
    public abstract class ShapeTool : Tool
    {
        public ShapeTool()
        {
        }

        public ShapeTool(int id, int size, float hardness) : base(id, size)
        {
            this.hardness = hardness;
        }

        public Vector2 startPixel { get; set; }

        /// <summary>
        /// The material the GL helpers of Drawing paint with: the colour, and the mask whose alpha
        /// lets the paint through (none when maskTexture is null).
        /// </summary>
        protected Material GetMaskMaterial(Color color, Texture2D maskTexture)
        {
            Material material = new Material(Shader.Find("CYDAVIK/AlphaMask"));
            material.SetColor("_Color", color);
            material.SetTexture("_Mask", maskTexture);
            return material;
        }
    }
}

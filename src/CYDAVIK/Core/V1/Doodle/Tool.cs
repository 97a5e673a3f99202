using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A drawing tool. DrawingController hands it the textures, colour and layer of a stroke with
    /// SetStroke, then calls OnDrawingBegin, OnDraw for each move and OnDrawingEnd. Pixels are
    /// texture coordinates. A tool that does not need the active layer paints on the overlay
    /// (m_drawingTexture); one that does paints on a clone of the active layer
    /// (m_clonedAcvtiveLayerTexture) and returns it.
    /// </summary>
    public abstract class Tool : SerializableObject
    {
        protected Vector2 m_lastPixel;
        protected bool m_mouseIsPressed;
        protected Color m_primaryColor;
        protected Texture2D m_drawingTexture;
        protected Texture2D m_clonedAcvtiveLayerTexture;
        protected Layer m_origLayer;
        protected LayerView m_maskLayer;
        /// <summary>
        /// The mask texture's pixels, its width a row; only set with a mask layer.
        /// </summary>
        protected Color32[] m_maskPixels;

        public Tool()
        {
        }

        public Tool(int id, int size)
        {
            this.id = id;
            this.size = size;
        }

        public int id { get; set; }
        /// <summary>
        /// The brush radius, the line width or the side of the sampled square.
        /// </summary>
        public int size { get; set; }
        public float hardness { get; set; }

        public int origLayerId
        {
            get { return m_origLayer.id; }
        }

        /// <summary>
        /// Gives the tool what the next stroke works on; clonedActiveLayerTexture is null for a tool
        /// that does not need the active layer, and maskLayer is null when nothing masks the paint.
        /// </summary>
        public void SetStroke(Texture2D drawingTexture, Texture2D clonedActiveLayerTexture, Layer origLayer, LayerView maskLayer, Color primaryColor)
        {
            m_drawingTexture = drawingTexture;
            m_clonedAcvtiveLayerTexture = clonedActiveLayerTexture;
            m_origLayer = origLayer;
            m_maskLayer = maskLayer;
            m_maskPixels = maskLayer != null ? maskLayer.texture.GetPixels32() : null;
            m_primaryColor = primaryColor;
        }

        public abstract bool DoesNeedActiveLayerForDraw();

        public abstract void OnDrawingBegin(Vector2 pixel);

        public abstract void OnDraw(Vector2 pixel);

        /// <summary>
        /// The new texture of the layer, or null when the stroke changes nothing. By default the
        /// overlay is laid over the original layer.
        /// </summary>
        public virtual Texture2D OnDrawingEnd(Vector2 pixel)
        {
            m_mouseIsPressed = false;
            return Layer.MergeTwoTextureByShader(m_drawingTexture, m_origLayer.texture, BlendMode.NORMAL, null);
        }

        protected bool IsValidPixelCoordinates(Vector2 pixel, Texture2D texture)
        {
            return pixel.x >= 0 && pixel.y >= 0 && pixel.x < texture.width && pixel.y < texture.height;
        }

        /// <summary>
        /// A one-pixel line in the primary colour from the last pixel to this one, which becomes the
        /// last pixel.
        /// </summary>
        protected void DrawLineTo(Vector2 pixel, Texture2D texture)
        {
            int x0 = (int)m_lastPixel.x;
            int y0 = (int)m_lastPixel.y;
            int dx = (int)pixel.x - x0;
            int dy = (int)pixel.y - y0;
            int steps = Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
            for (int i = 0; i <= steps; i++)
            {
                float t = steps == 0 ? 0f : (float)i / steps;
                texture.SetPixel(x0 + Mathf.RoundToInt(dx * t), y0 + Mathf.RoundToInt(dy * t), m_primaryColor);
            }
            m_lastPixel = pixel;
        }
    }
}

using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Axis-aligned rectangle outline between the press point and the pointer.
    /// </summary>
    public class RectTool : ShapeTool
    {
        public RectTool() : base(){ }
        public RectTool(int id, int size) : base(id, size, 1.0f){ }

        #region RectTool
        // Determine wheter the tools draws on the active layer or on an overlay. True means that the
        // tool needs the active layer to work, false means that it can operate on an overlay.
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false; // the line needs only an overlay
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            startPixel = pixel;
            m_lastPixel = pixel;
        }

        public override void OnDraw(Vector2 pixel)
        {
            // The overlay is cleared so only the current rectangle preview shows.
            Drawing.FillTextureOneColor(m_drawingTexture, new Color32(0, 0, 0, 0));

            // Each call draws one of the four edges at full hardness: pointer row, start row,
            // start column, then pointer column.
            Drawing.PaintLine(new Vector2(pixel.x, pixel.y), new Vector2(startPixel.x, pixel.y), size, m_primaryColor, 1.0f, m_drawingTexture);
            Drawing.PaintLine(new Vector2(pixel.x, startPixel.y), new Vector2(startPixel.x, startPixel.y), size, m_primaryColor, 1.0f, m_drawingTexture);

            Drawing.PaintLine(new Vector2(startPixel.x, pixel.y), new Vector2(startPixel.x, startPixel.y), size, m_primaryColor, 1.0f, m_drawingTexture);

            Drawing.PaintLine(new Vector2(pixel.x, pixel.y), new Vector2(pixel.x, startPixel.y), size, m_primaryColor, 1.0f, m_drawingTexture);

            m_drawingTexture.Apply();
            m_lastPixel = pixel;
        }
        #endregion
    }
}

using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Straight dashed line from the press point to the current pointer, drawn through the GL path
    /// with an optional mask.
    /// </summary>
    public class DashLineTool : LineToolWithMaskingBase
    {
        public DashLineTool() : base()
        {


        }

        public DashLineTool(int id, int size, float hardness, float dashLength, float emptyLength) :
            base(id, size, hardness)
        {
            this.dashLength = dashLength;
            this.emptyLength = emptyLength;
        }

        public float dashLength { get; set; }
        public float emptyLength { get; set; }

        #region DashLineTool

        // Determine wheter the tools draws on the active layer or on an overlay. True means that the
        // tool needs the active layer to work, false means that it can operate on an overlay.
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false; // the line needs only an overlay
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            base.OnDrawingBegin(pixel);
        }

        public override void OnDraw(Vector2 pixel)
        {
            // Redraws only when the pointer moved, which skips repeated GL passes for the same
            // frame position.
            if (m_lastPixel != pixel)
            {
                m_lastPixel = pixel;
                Material maskMaterial = GetMaskMaterial(m_primaryColor, m_maskLayer == null ? null : m_maskLayer.texture);
                // Without a mask layer an empty rect is passed along with a null mask texture.
                Rect rect = m_maskLayer ? m_maskLayer.rect : new Rect();
                // Always drawn from startPixel, so the whole line is rebuilt each move.
                Drawing.DrawDashLineGLWithMask(startPixel, m_lastPixel, size, dashLength, emptyLength, m_primaryColor, m_drawingTexture, maskMaterial, rect, true);
            }
        }

        #endregion
    }
}

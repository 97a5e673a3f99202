using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Solid straight line from the press point to the pointer, drawn through the GL path with an
    /// optional mask.
    /// </summary>
    public class LineTool : LineToolWithMaskingBase
    {
        public LineTool() : base()
        {
        }

        public LineTool(int id, int size, float hardness = 1) : base(id, size, hardness)
        {
            this.hardness = hardness;
        }

        #region LineTool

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
            // Only redraws when the pointer moved.
            if(m_lastPixel != pixel)
            {
                m_lastPixel = pixel;
                Material maskMaterial = GetMaskMaterial(m_primaryColor, m_maskLayer == null ? null : m_maskLayer.texture);
                // Without a mask layer an empty rect is passed along with a null mask texture.
                Rect rect = m_maskLayer ? m_maskLayer.rect : new Rect();
                // The line always starts at startPixel, so each move redraws the whole line.
                Drawing.DrawLineGLWithMask(startPixel, m_lastPixel, size, m_primaryColor, m_drawingTexture, maskMaterial, rect, true);
            }
        }

        #endregion
    }

}

using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// One-pixel pencil that draws on an overlay from the last pixel to the current one.
    /// </summary>
    public class PencilTool : Tool
    {
        public PencilTool() : base() { }
        public PencilTool(int id, int size) : base(id, size) { }

        #region PencilTool
        // Determine wheter the tools draws on the active layer or on an overlay. True means that the
        // tool needs the active layer to work, false means that it can operate on an overlay.
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false; // the pencil needs only an overlay
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
            // Drawing a zero-length line to the first pixel leaves a dot even if the pointer never
            // moves.
            DrawLineTo(pixel, m_drawingTexture);
            m_mouseIsPressed = true;
        }

        public override void OnDraw(Vector2 pixel)
        {
            if (!IsValidPixelCoordinates(pixel, m_drawingTexture))
            {
                Debug.Log("pixel is out of image");
                // Leaving the canvas ends the stroke; it does not resume after re-entering until
                // OnDrawingBegin runs again.
                m_mouseIsPressed = false;
                return;
            }
            if (!m_mouseIsPressed)
                return;

            DrawLineTo(pixel, m_drawingTexture);
            m_drawingTexture.Apply();
        }
        #endregion
    }
}

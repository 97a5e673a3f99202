/*
 * Paints a stroke shaped by an opacity mask texture into the drawing texture. Each pointer
 * position is joined to the previous one, and the texture is uploaded after every segment.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class CircleBrushTexturedTool : BrushTool
    {
        public CircleBrushTexturedTool() { }
        public CircleBrushTexturedTool(int id, int size, float hardness, Texture2D opacityMask) : base (id, size)
        {
            this.hardness = hardness;
            this.opacityMask = opacityMask;
        }

        public bool forceWhite  { get; set; }

        Texture2D opacityMask { get; set; }
        
        /// <summary>
        /// False because strokes go into the separate drawing texture, not the cloned active layer.
        /// </summary>
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }
        /// <summary>
        /// Starting m_lastPixel at the press point makes the first segment begin and end there,
        /// instead of reaching back to an earlier stroke.
        /// </summary>
        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
        }

        public override void OnDraw( Vector2 pixel )
        {
            Drawing.NumSamples = AntiAlias;
            Drawing.PaintLineTexuredCircle(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture, opacityMask);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();

        }
    }
}

/*
 * Paints a round soft stroke into the drawing texture segment by segment through
 * Drawing.PaintLine, with an option to force white.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class CircleBrushTool : BrushTool
    {
        public CircleBrushTool() { }
        public CircleBrushTool(int id, int size, float hardness, bool forceWhite) : base ( id, size)
        {
            this.hardness = hardness;
            this.forceWhite = forceWhite;
        }

        public bool forceWhite  { get; set; }
        
		public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }
        
		/// <summary>
		/// Seeding m_lastPixel at the press point keeps the first segment from joining the previous
		/// stroke's end.
		/// </summary>
		public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
        }

        public override void OnDraw( Vector2 pixel )
        {
            Drawing.NumSamples = AntiAlias;
            // forceWhite overwrites the m_primaryColor field itself, so the colour stays white for
            // later strokes of this tool.
            if (forceWhite)
            {
                m_primaryColor = Color.white;
            }
            Drawing.PaintLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();

        }
    }
}

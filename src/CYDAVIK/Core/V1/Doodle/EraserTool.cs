/*
 * Erases along the pointer path directly in the cloned active layer texture through
 * Drawing.EraseLine. It uploads after each segment and returns the clone on release.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle 
{
    public class EraserTool : BrushTool
    {
        public EraserTool() 
        {
        }
        public EraserTool(int id, int size, float hardness = 0.5f) : base ( id, size)
        {
            this.hardness = hardness;
        }
		
		/// <summary>
		/// True because erasing edits the cloned active layer rather than the drawing texture.
		/// </summary>
		public override bool DoesNeedActiveLayerForDraw()
        {
            return true;
        }
        
        public override void OnDrawingBegin(Vector2 pixel)
        {
            // Starting at the press point stops the first segment from reaching back to the last
            // stroke.
            m_lastPixel = pixel;
        }
		
        public override void OnDraw ( Vector2 pixel )
        {
            Drawing.NumSamples = AntiAlias;
            Drawing.EraseLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_clonedAcvtiveLayerTexture);
            m_clonedAcvtiveLayerTexture.Apply();
            m_lastPixel = pixel;
        }
        
        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            return m_clonedAcvtiveLayerTexture;
        }
    }
}

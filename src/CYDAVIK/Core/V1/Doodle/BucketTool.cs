/*
 * Flood-fills a region of the active layer with the primary colour when the pointer is released.
 * The fill works on the cloned active layer texture and returns that texture as the result.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class BucketTool : Tool
    {
        public BucketTool() { }
        public BucketTool(int id, bool congruous, int tolerance) : base ( id, 1)
        {
            this.congruous = congruous;
            this.tolerance = tolerance; 
        }

        public bool congruous{ get; set; }
        public int tolerance{ get; set; }
        
		/// <summary>
		/// True because the fill reads and writes the cloned active layer texture.
		/// </summary>
		public override bool DoesNeedActiveLayerForDraw()
        {
            return true;
        }
        
        /// <summary>
        /// Pressing and dragging do nothing; all the work happens in OnDrawingEnd.
        /// </summary>
        public override void OnDrawingBegin(Vector2 pixel)
        {
        }

        public override void OnDraw(Vector2 pixel)
        {
     
        }
        
        /// <summary>
        /// The fill runs once, on release, seeded by the colour under the pointer in the cloned
        /// active layer. A release outside the picture changes nothing.
        /// </summary>
        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            if (!IsValidPixelCoordinates(pixel, m_clonedAcvtiveLayerTexture))
            {
                return null;
            }

            // FloodFill edits this Color32 array by reference. The array is then written back with
            // one SetPixels32 and uploaded with Apply.
            Color32[] curColors = m_clonedAcvtiveLayerTexture.GetPixels32();
            // The seed colour is read from the layer at the release point and passed to FloodFill
            // alongside the primary colour.
            Color curColor = m_clonedAcvtiveLayerTexture.GetPixel((int)pixel.x, (int)pixel.y);
			
			TextureUtilities.FloodFill((int)pixel.x, (int)pixel.y, m_clonedAcvtiveLayerTexture.width, m_clonedAcvtiveLayerTexture.height, curColor, m_primaryColor, ref curColors);
            
                
            m_clonedAcvtiveLayerTexture.SetPixels32(curColors);
            m_clonedAcvtiveLayerTexture.Apply();
            return m_clonedAcvtiveLayerTexture;
        }
    }
}

/*
 * Picks a colour by compositing the averaged colour under the pointer from every layer, and on
 * release sends it as the selected colour.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Doodle;

namespace CYDAVIK.Core.V1.Doodle
{
    public class DropperTool : Tool
    {
        public DropperTool() { }
        public DropperTool(int id, int size) : base ( id, size)
        {
            
        }

        Color resultColor { get; set; }

        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }
        
		/// <summary>
		/// Press and drag both resample, so resultColor follows the pointer; only release publishes
		/// it.
		/// </summary>
		public override void OnDrawingBegin(Vector2 pixel)
        {
            ChangeColor(pixel);
        }

        public override void OnDraw(Vector2 pixel)
        {
            ChangeColor(pixel);
        }
        
		public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            ChangeColor(pixel);
            // Publishes the sampled colour through Facade.instance in a SelectColorIC built with
            // 0. It returns null because picking a colour produces no texture.
            Facade.instance.Run(new SelectColorIC(0, resultColor));
            return null;
        }
		
        private void ChangeColor(Vector2 pixel)
        {
            // Starts from fully transparent black and mixes in each layer's average colour, over
            // an area set by size, in the order GetAllLayers returns the layers.
            var result = new Color(0, 0, 0, 0);

            foreach (var layer in LayerViewSet.instance.GetAllLayers())
            {
                var color = Drawing.GetAvgColor(pixel, size, layer.texture);

                result = Layer.MixPixel(color, result);
            }
            resultColor = result;
        }
    }
}

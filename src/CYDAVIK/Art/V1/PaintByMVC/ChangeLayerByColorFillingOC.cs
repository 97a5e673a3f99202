using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Art.V1.PaintByMVC
{
    /// <summary>
    /// Tells the views that a layer was filled correctly, with its new colour.
    /// </summary>
    public class ChangeLayerByColorFillingOC : OutputCommand
    {
        public ChangeLayerByColorFillingOC(int layerId, Color newColor)
        {
            this.layerId = layerId;
            this.newColor = newColor;
        }

        public int layerId { get; set; }
        public Color newColor { get; set; }
    }
}

using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Tells the views the new colour of a slot.
    /// </summary>
    public class SelectColorOC : OutputCommand
    {
        public SelectColorOC(int colorId, Color newColor)
        {
            this.colorId = colorId;
            this.newColor = newColor;
        }

        public int colorId { get; set; }
        public Color newColor { get; set; }
    }
}

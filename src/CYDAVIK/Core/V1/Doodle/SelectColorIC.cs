using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Sets the colour of a slot; slot 0 is the foreground colour the tools draw with.
    /// </summary>
    public class SelectColorIC : InputCommand
    {
        public SelectColorIC(int colorId, Color color)
        {
            this.colorId = colorId;
            this.color = color;
        }

        public int colorId { get; set; }
        public Color color { get; set; }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            DrawingModel model = modelBase as DrawingModel;
            model.colors[colorId] = color;

            return new List<OutputCommand> { new SelectColorOC(colorId, color) };
        }
    }
}

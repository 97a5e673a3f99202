/*
 * Stores the chosen drawing mode on the drawing model when the command is run, so later strokes
 * can read it from there.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Sets the model's drawing mode.
    /// </summary>
    public class SelectDrawingModeIC : InputCommand
    {
        public SelectDrawingModeIC(DrawingMode drawingMode)
        {
            this.drawingMode = drawingMode;
        }

        public DrawingMode drawingMode { get; set; }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            (modelBase as DrawingModel).drawingMode = drawingMode;
            // No output command follows, so the views hear nothing of the new mode.
            return new List<OutputCommand>();
        }
    }
}

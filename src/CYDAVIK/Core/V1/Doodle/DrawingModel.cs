using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Model of a drawing activity: its tool containers with the selected container and tool, the
    /// colour of each slot (0 is the foreground colour) and the drawing mode.
    /// </summary>
    public class DrawingModel : Model
    {
        public DrawingModel()
        {
            toolContainers = new List<ToolContainer>();
            colors = new Dictionary<int, Color>();
        }

        public List<ToolContainer> toolContainers { get; private set; }
        public ToolContainer activeToolContainer { get; set; }
        public Tool activeTool { get; set; }
        public Dictionary<int, Color> colors { get; private set; }
        public DrawingMode drawingMode { get; set; }

        public DrawingDocument GetDrawingDocument()
        {
            return activeDocument as DrawingDocument;
        }
    }
}

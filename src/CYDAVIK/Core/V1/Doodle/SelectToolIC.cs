using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Selects a tool of the selected container. Ids past either end are clamped, so int.MinValue
    /// selects the first.
    /// </summary>
    public class SelectToolIC : InputCommand
    {
        public SelectToolIC(int toolId)
        {
            this.toolId = toolId;
        }

        public int toolId { get; set; }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            DrawingModel model = modelBase as DrawingModel;
            List<Tool> tools = model.activeToolContainer.tools;
            model.activeTool = tools[Mathf.Clamp(toolId, 0, tools.Count - 1)];

            return new List<OutputCommand> { new SelectToolOC(model.activeTool) };
        }
    }
}

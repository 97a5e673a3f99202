using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Selects a tool container. Ids past either end are clamped, so int.MinValue selects the first.
    /// </summary>
    public class SelectToolContainerIC : InputCommand
    {
        public SelectToolContainerIC(int toolContainerId)
        {
            this.toolContainerId = toolContainerId;
        }

        public int toolContainerId { get; set; }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            DrawingModel model = modelBase as DrawingModel;
            model.activeToolContainer = model.toolContainers[Mathf.Clamp(toolContainerId, 0, model.toolContainers.Count - 1)];

            return new List<OutputCommand> { new SelectToolContainerOC(model.activeToolContainer) };
        }
    }
}

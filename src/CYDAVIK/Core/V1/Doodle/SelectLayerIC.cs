using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Selects a layer. Ids past either end are clamped, so int.MaxValue selects the top layer.
    /// </summary>
    public class SelectLayerIC : InputCommand
    {
        public SelectLayerIC(int layerId)
        {
            this.layerId = layerId;
        }

        public int layerId { get; set; }

        protected override List<OutputCommand> Execute(Model model)
        {
            DrawingDocument doc = model.activeDocument as DrawingDocument;
            doc.selectedLayerId = Mathf.Clamp(layerId, doc.layers.children.Keys.Min(), doc.layers.children.Keys.Max());

            return new List<OutputCommand> { new UpdateLayersListOC(doc.selectedLayerId, doc.layers) };
        }
    }
}

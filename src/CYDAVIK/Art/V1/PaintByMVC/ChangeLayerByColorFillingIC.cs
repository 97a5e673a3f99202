/*
 * An input command that marks one drawing layer as correctly painted and asks the view to recolor
 * it. Execute resolves the layer, using the document's selected layer when the id is -1, then sets
 * its isPaintedCorrectly flag. It returns a single ChangeLayerByColorFillingOC that carries the
 * layer id and the new color.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Doodle;
using UnityEngine;

namespace CYDAVIK.Art.V1.PaintByMVC
{
    public class ChangeLayerByColorFillingIC : CYDAVIK.Core.V1.Frameworks.MonoMVC.InputCommand
    {
        public ChangeLayerByColorFillingIC()
        {
        }
        public ChangeLayerByColorFillingIC(int layerId, UnityEngine.Color newColor)
        {
            this.layerId = layerId;
            this.newColor = newColor;
        }

        public int layerId { get; set; }
        public UnityEngine.Color oldColor { get; set; }
        public UnityEngine.Color newColor { get; set; }

        public override string ToString()
        {
            // Uses the runtime type name, giving for example "ChangeLayerByColorFillingIC:3".
            return String.Format("{0}:{1}", this.GetType().Name, layerId);
        }

        protected override List<CYDAVIK.Core.V1.Frameworks.MonoMVC.OutputCommand> Execute(CYDAVIK.Core.V1.Frameworks.MonoMVC.Model  modelBase)
        {
            CYDAVIK.Core.V1.Doodle.DrawingModel drawingModel = modelBase as CYDAVIK.Core.V1.Doodle.DrawingModel;
            CYDAVIK.Core.V1.Doodle.DrawingDocument doc = drawingModel.GetDrawingDocument();

            // -1 stands for the selected layer. The resolved id is written back onto the command,
            // so the output command and ToString carry the real id; for example, with layer 5
            // selected, layerId becomes 5.
            if (this.layerId == -1)
            {
                this.layerId = doc.selectedLayerId;
            }

            CYDAVIK.Core.V1.Doodle.Layer layer = doc.layers.GetById(this.layerId);
            layer.isPaintedCorrectly = true;

            List < CYDAVIK.Core.V1.Frameworks.MonoMVC.OutputCommand > oCMds = new List<CYDAVIK.Core.V1.Frameworks.MonoMVC.OutputCommand>();
            // Carries the id as resolved above, never -1.
            oCMds.Add(new CYDAVIK.Art.V1.PaintByMVC.ChangeLayerByColorFillingOC(this.layerId, this.newColor));

            return oCMds;
        }

        protected override List<CYDAVIK.Core.V1.Frameworks.MonoMVC.OutputCommand> UnExecute(CYDAVIK.Core.V1.Frameworks.MonoMVC.Model  modelBase)
        {
            return new List<CYDAVIK.Core.V1.Frameworks.MonoMVC.OutputCommand>();
        }
    }
}

/*
 * Adds a texture as a new layer of the active drawing document, selects it and sends the updated
 * layer list to the views as UpdateLayersListOC.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Adds a layer showing the whole texture and selects it. Layer id -1 takes the next free id,
    /// which puts the layer on top.
    /// </summary>
    public class AddLayerIC : InputCommand
    {
        public AddLayerIC(Texture2D texture, bool isHided, int layerId)
        {
            this.texture = texture;
            this.isHided = isHided;
            this.layerId = layerId;
        }

        public Texture2D texture { get; set; }
        public bool isHided { get; set; }
        public int layerId { get; set; }

        protected override List<OutputCommand> Execute(Model model)
        {
            DrawingDocument doc = model.activeDocument as DrawingDocument;
            if (layerId == -1)
            {
                // Example: with layer ids 0, 1 and 4 the new id is 5; with no layers it is 0.
                layerId = doc.layers.children.Count == 0 ? 0 : doc.layers.children.Keys.Max() + 1;
            }

            Layer layer = new Layer();
            layer.id = layerId;
            layer.texture = texture;
            layer.rect = new Rect(0, 0, texture.width, texture.height);
            layer.textureRect = layer.rect;
            layer.isHided = isHided;
            // A layer already stored under this id is replaced.
            doc.layers.children[layer.id] = layer;
            doc.selectedLayerId = layer.id;

            return new List<OutputCommand> { new UpdateLayersListOC(doc.selectedLayerId, doc.layers) };
        }
    }
}

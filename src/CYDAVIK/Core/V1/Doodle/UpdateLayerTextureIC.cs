using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Puts a new texture and rects on a layer, keeping the old ones for undo. Each change must bring
    /// a new texture object, since the history keeps the old one.
    /// </summary>
    public class UpdateLayerTextureIC : InputCommand
    {
        public UpdateLayerTextureIC()
        {
        }

        public UpdateLayerTextureIC(Texture2D newLayerTexture, int origLayerId, Rect rect, Rect textureRect)
        {
            this.newLayerTexture = newLayerTexture;
            this.origLayerId = origLayerId;
            this.rect = rect;
            this.textureRect = textureRect;
        }

        public Texture2D newLayerTexture { get; set; }
        public int origLayerId { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect { get; set; }
        public Rect rectOld { get; set; }
        public Rect textureRectOld { get; set; }
        public Texture2D oldActivelayerTexture { get; set; }

        protected override List<OutputCommand> Execute(Model model)
        {
            Layer layer = (model.activeDocument as DrawingDocument).layers.GetById(origLayerId);

            rectOld = layer.rect;
            textureRectOld = layer.textureRect;
            oldActivelayerTexture = layer.texture;

            layer.rect = rect;
            layer.textureRect = textureRect;
            layer.texture = newLayerTexture;

            return new List<OutputCommand> { new UpdateLayerTextureOC(layer.id, layer.texture, layer.rect, layer.textureRect, 0) };
        }

        /// <summary>
        /// Restores the layer that holds this command's texture: a subclass may change another layer
        /// than origLayerId (free draw changes the active layer).
        /// </summary>
        protected override List<OutputCommand> UnExecute(Model model)
        {
            Layer layer = (model.activeDocument as DrawingDocument).layers.children.Values.First(l => l.texture == newLayerTexture);

            layer.rect = rectOld;
            layer.textureRect = textureRectOld;
            layer.texture = oldActivelayerTexture;

            return new List<OutputCommand> { new UpdateLayerTextureOC(layer.id, layer.texture, layer.rect, layer.textureRect, 0) };
        }
    }
}

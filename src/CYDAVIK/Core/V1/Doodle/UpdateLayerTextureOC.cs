/*
 * Carries a layer's new texture and rects, from UpdateLayerTextureIC's execute and undo, to
 * LayerViewSet, which reshows the views whose id equals layerId.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Tells the views a layer's new texture and rects.
    /// </summary>
    public class UpdateLayerTextureOC : OutputCommand
    {
        /// <summary>
        /// The tick goes to the base; UpdateLayerTextureIC passes 0.
        /// </summary>
        public UpdateLayerTextureOC(int layerId, Texture2D texture, Rect rect, Rect textureRect, int tick) : base(tick)
        {
            this.layerId = layerId;
            this.texture = texture;
            this.rect = rect;
            this.textureRect = textureRect;
        }

        public int layerId { get; set; }
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect { get; set; }
    }
}

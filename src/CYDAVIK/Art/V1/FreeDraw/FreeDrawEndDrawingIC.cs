/*
 * Finishes a stroke by replacing the active layer's texture and rectangles with the ones passed
 * in. It emits the texture update followed by an end-of-drawing marker. Because it derives from
 * UpdateLayerTextureIC, FreeDrawModel records it in history.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawEndDrawingIC : UpdateLayerTextureIC
	{
		public FreeDrawEndDrawingIC() {}

		public FreeDrawEndDrawingIC(Texture2D newlayerTextureWithPaintedElement, int origLayerId, Rect rect, Rect textureRect) :
		base (newlayerTextureWithPaintedElement, origLayerId, rect, textureRect) {}

		protected override List<OutputCommand> Execute(Model model)
		{
			DrawingDocument doc = model.activeDocument as DrawingDocument;
			List<OutputCommand> result = new List<OutputCommand>();
			Layer layerOld = doc.GetActiveLayer();

			// The layer's previous rectangles and texture are copied into the inherited fields
			// before they are overwritten in the following lines.
			rectOld = layerOld.rect;
			textureRectOld = layerOld.textureRect;

			// The layer changed is whichever layer is active when the command runs.
			layerOld.rect = rect;
			layerOld.textureRect = textureRect;
			oldActivelayerTexture = layerOld.texture;
			layerOld.texture = newLayerTexture;

			// The texture update comes before the marker, so views redraw before listeners of
			// FreeDrawEndDrawingOC react.
			result.Add(new UpdateLayerTextureOC(layerOld.id, layerOld.texture, layerOld.rect, layerOld.textureRect, 0));
			result.Add(new FreeDrawEndDrawingOC());

			return result;
		}
	}
}

using UnityEngine;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Art.V1.FreeDraw {
	/// <summary>
	/// Free-draw version of the drawing controller: sizes the outline and white backing to the
	/// document and draws from the tool's hot spot.
	/// </summary>
	public class FreeDrawDrawingController : CYDAVIK.Core.V1.Doodle.DrawingController
	{
		private const int BORDER_OFFSET = 10;

		// We need to store private layer texture to prevent memory leaks, since we always set new value to the layer
		// object from the controller. Cause FreeDraw doesn't have layers this texture just stored at the controller.
		private Texture2D layerTexture;

		[SerializeField]
		private GameObject m_backgroundImageOutline;

		[SerializeField]
		private GameObject m_whiteBackground;

		/// <summary>
		/// Sizes the outline BORDER_OFFSET pixels larger than the document, so a 533x457 document
		/// gets a 543x467 outline.
		/// </summary>
		public override float HandleOC(StartActivityOC command) {
			base.HandleOC(command);
			DrawingDocument doc = command.document as DrawingDocument;

			// Update active layer texture
			layerTexture = doc.GetActiveLayer().texture;

			// Set values for the backgroundImageOutline
			RectTransform outliner = m_backgroundImageOutline.GetComponent<RectTransform>();
			RectTransform whiteBackground = m_whiteBackground.GetComponent<RectTransform>();

			int width = doc.width;
			int height = doc.height;

			int outlinerWidth = width + BORDER_OFFSET;
			int outlinerHeight = height + BORDER_OFFSET;

			// Set outliner size.
			outliner.sizeDelta = new Vector2(outlinerWidth, outlinerHeight);
			// Set whiteBackground size.
			whiteBackground.sizeDelta = new Vector2(width, height);
			// Move to the scene
			LayerViewSet layers = FindObjectOfType<LayerViewSet>();
			// Moved under the layer views so the outline follows their position and scale.
			m_backgroundImageOutline.transform.SetParent(layers.transform);

			return 0.0f;
		}

		// Takes the tool hot spot position instead of the pointer position, so the corners of the brush are processed.
		protected override void StartDraw(PointerEventData data) {
			data.position = ActiveToolView.instance.hotSpot.position;
			base.StartDraw(data);
		}

		protected override void DrawWhenDrag(PointerEventData data) {
			data.position = ActiveToolView.instance.hotSpot.position;
			base.DrawWhenDrag(data);
		}

		/// <summary>
		/// Ignores a release without a matching press, so a stroke is committed only once.
		/// </summary>
		protected override void EndDraw(PointerEventData data)
		{
			if(!m_pointerDown) return;

			m_pointerDown = false;

			Texture2D texture = activeTool.OnDrawingEnd(base.ConvertScreenToTextureCoord(ActiveToolView.instance.hotSpot.position));
			// A null texture means the tool produced no change, so nothing is sent to the model or
			// history, and the layer texture is kept for OnDestroy.
			if(texture != null)
			{
				layerTexture = texture;
				Rect textureRect = new Rect(0f, 0f, layerTexture.width, layerTexture.height);

				Facade.instance.Run(new FreeDrawEndDrawingIC(layerTexture, activeTool.origLayerId, textureRect, textureRect));
			}
		}

		public override float HandleOC(UpdateLayerTextureOC command)
		{
			layerTexture = command.texture;
			return base.HandleOC(command);
		}

		/// <summary>
		/// These textures are created at runtime and are not freed automatically, so they are
		/// destroyed here.
		/// </summary>
		private void OnDestroy ()
		{
			GameObject.Destroy(layerTexture);
			GameObject.Destroy(m_drawingTexture);
			GameObject.Destroy(m_clonedActiveLayerTexture);
		}
	}
}

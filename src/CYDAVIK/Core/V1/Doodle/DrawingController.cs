using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// The drawing area of a document. Pointer down, drag and up move the tool cursor
    /// (ActiveToolView) and run a stroke of the selected tool: the tool gets the overlay this area
    /// shows, a clone of the active layer when it needs one, the foreground colour, the active layer
    /// and the mask layer, and the texture it ends with is put on the layer with
    /// UpdateLayerTextureIC.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class DrawingController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler,
        IMonoListener<StartActivityOC>,
        IMonoListener<UpdateLayerTextureOC>,
        IMonoListener<SelectToolOC>,
        IMonoListener<SelectColorOC>
    {
        private const int FOREGROUND_COLOR_ID = 0;

        protected Texture2D m_drawingTexture;
        protected Texture2D m_clonedActiveLayerTexture;
        protected bool m_pointerDown;

        private DrawingDocument m_document;
        private Color m_color;

        protected Tool activeTool { get; private set; }

        /// <summary>
        /// The layer whose opaque pixels let the masking tools paint; none unless the activity sets
        /// one.
        /// </summary>
        public LayerView maskLayer { get; set; }

        #region IPointerHandler implementation

        public virtual void OnPointerDown(PointerEventData data)
        {
            ActiveToolView.instance.OnPointerDown(data);
            StartDraw(data);
        }

        public virtual void OnDrag(PointerEventData data)
        {
            ActiveToolView.instance.OnDrag(data);
            DrawWhenDrag(data);
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            ActiveToolView.instance.OnPointerUp(data);
            EndDraw(data);
        }

        #endregion

        /// <summary>
        /// A press outside the document starts no stroke.
        /// </summary>
        protected virtual void StartDraw(PointerEventData data)
        {
            Vector2 pixel = ConvertScreenToTextureCoord(data.position);
            if (pixel.x < 0 || pixel.y < 0 || pixel.x >= m_document.width || pixel.y >= m_document.height)
            {
                return;
            }

            Layer layer = m_document.GetActiveLayer();
            // Each stroke clones anew, since the history keeps the texture a stroke ends with.
            m_clonedActiveLayerTexture = activeTool.DoesNeedActiveLayerForDraw() ? Instantiate(layer.texture) : null;
            activeTool.SetStroke(m_drawingTexture, m_clonedActiveLayerTexture, layer, maskLayer, m_color);

            m_pointerDown = true;
            activeTool.OnDrawingBegin(pixel);
        }

        protected virtual void DrawWhenDrag(PointerEventData data)
        {
            if (!m_pointerDown) return;

            activeTool.OnDraw(ConvertScreenToTextureCoord(data.position));
        }

        /// <summary>
        /// A tool that ends with no texture changed nothing, so nothing goes to the model.
        /// </summary>
        protected virtual void EndDraw(PointerEventData data)
        {
            if (!m_pointerDown) return;

            m_pointerDown = false;

            Texture2D texture = activeTool.OnDrawingEnd(ConvertScreenToTextureCoord(data.position));
            if (texture != null)
            {
                Layer layer = m_document.layers.GetById(activeTool.origLayerId);
                Facade.instance.Run(new UpdateLayerTextureIC(texture, layer.id, layer.rect, layer.textureRect));
            }
        }

        /// <summary>
        /// Document pixels from a screen position: the layer views are centred on the LayerViewSet.
        /// </summary>
        protected Vector2 ConvertScreenToTextureCoord(Vector2 screenPosition)
        {
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)LayerViewSet.instance.transform, screenPosition, Camera.main, out local);
            return local + new Vector2(m_document.width / 2f, m_document.height / 2f);
        }

        #region IMonoListener implementation

        /// <summary>
        /// Makes the clear overlay of the document's size, which this area shows.
        /// </summary>
        public virtual float HandleOC(StartActivityOC command)
        {
            m_document = command.document as DrawingDocument;
            m_drawingTexture = new Texture2D(m_document.width, m_document.height, TextureFormat.ARGB32, false);
            Drawing.FillTextureOneColor(m_drawingTexture, new Color32(0, 0, 0, 0));
            m_drawingTexture.Apply();

            Image image = GetComponent<Image>();
            image.sprite = Sprite.Create(m_drawingTexture, new Rect(0, 0, m_document.width, m_document.height), new Vector2(0.5f, 0.5f));
            image.rectTransform.sizeDelta = new Vector2(m_document.width, m_document.height);

            return 0f;
        }

        /// <summary>
        /// The stroke is on the layer now (or undone), so the overlay is cleared.
        /// </summary>
        public virtual float HandleOC(UpdateLayerTextureOC command)
        {
            Drawing.FillTextureOneColor(m_drawingTexture, new Color32(0, 0, 0, 0));
            m_drawingTexture.Apply();

            return 0f;
        }

        public virtual float HandleOC(SelectToolOC command)
        {
            activeTool = command.activeTool;

            return 0f;
        }

        public virtual float HandleOC(SelectColorOC command)
        {
            if (command.colorId == FOREGROUND_COLOR_ID)
            {
                m_color = command.newColor;
            }

            return 0f;
        }

        #endregion
    }
}

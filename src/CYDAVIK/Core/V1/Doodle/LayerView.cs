using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Shows one layer: an Image of the layer's texture part, sized and placed as the layer's rect.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class LayerView : MonoBehaviour
    {
        public int id { get; private set; }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get; private set; }

        /// <summary>
        /// documentOrigin is where document pixel (0,0) lies in the parent's space.
        /// </summary>
        public void Show(int id, Texture2D texture, Rect rect, Rect textureRect, Vector2 documentOrigin)
        {
            this.id = id;
            this.texture = texture;
            this.rect = rect;
            this.textureRect = textureRect;

            GetComponent<Image>().sprite = Sprite.Create(texture, textureRect, new Vector2(0.5f, 0.5f));
            RectTransform rectTransform = (RectTransform)transform;
            rectTransform.sizeDelta = rect.size;
            rectTransform.anchoredPosition = documentOrigin + rect.center;
        }
    }
}

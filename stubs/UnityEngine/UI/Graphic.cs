// Stand-in for Unity's UnityEngine.UI Graphic, Image and Text: what they show, kept as state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        Material m_material;

        public virtual Material material
        {
            get { return m_material != null ? m_material : defaultMaterial; }
            set { m_material = value; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public partial class MaskableGraphic : Graphic
    {
    }

    public partial class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }
}

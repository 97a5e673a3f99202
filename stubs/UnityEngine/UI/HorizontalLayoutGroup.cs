// Stand-in for Unity's HorizontalLayoutGroup: each frame it places its active children side by side, spacing apart, the row centred in its rect.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing { get; set; }

        void LateUpdate()
        {
            Rect area = ((RectTransform)transform).rect;
            RectTransform[] row = transform.Cast<Transform>().OfType<RectTransform>().Where(child => child.gameObject.activeSelf).ToArray();
            float x = area.center.x - (row.Sum(child => child.sizeDelta.x) + spacing * (row.Length - 1)) / 2f;
            foreach (RectTransform child in row)
            {
                child.anchoredPosition = new Vector2(x + child.pivot.x * child.sizeDelta.x, area.center.y + (child.pivot.y - 0.5f) * child.sizeDelta.y);
                x += child.sizeDelta.x + spacing;
            }
        }
    }
}

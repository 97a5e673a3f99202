namespace CYDAVIK.UI.V1
{
    using UnityEngine;

    /// <summary>
    /// The content of a scroll view, laid out downwards from its top edge.
    /// </summary>
    public class ContentWindowResize : MonoBehaviour
    {
        /// <summary>
        /// Makes the content as tall as its active children reach below its top.
        /// </summary>
        public void CalculateHeight()
        {
            RectTransform content = (RectTransform)transform;
            float height = 0f;
            foreach (Transform child in content)
            {
                RectTransform rect = child as RectTransform;
                if (rect != null && child.gameObject.activeSelf)
                {
                    height = Mathf.Max(height, -(rect.anchoredPosition.y + rect.rect.yMin));
                }
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, height);
        }
    }
}

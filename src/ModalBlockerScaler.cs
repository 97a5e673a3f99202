using UnityEngine;

/// <summary>
/// Sizes and places this blocker to match its grandparent's RectTransform once, in Start, so later
/// resizes are not followed.
/// </summary>
public class ModalBlockerScaler : MonoBehaviour 
{
	// Use this for initialization
	private void Start () 
	{
		// Update modal blocker to parent layer size //

		Transform parent = transform.parent.parent;
		RectTransform rectTransformParent = parent.GetComponent<RectTransform>();
		RectTransform rectTransform = GetComponent<RectTransform>();
		Rect rect = rectTransformParent.rect;
		rectTransform.sizeDelta = new Vector2( rect.width, rect.height );
		rectTransform.position = rectTransformParent.position;
	}
}

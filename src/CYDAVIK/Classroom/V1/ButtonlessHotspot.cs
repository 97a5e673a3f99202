/*
 * Fades a hotspot image between hidden and shown colors in response to events from a
 * MouseEventNotifier: a press shows it, while a release or exit hides it. The handlers only flip
 * m_isVisible. Update then moves m_visiblePercent toward 0 or 1 each frame and recolors the image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Classroom.V1
{
	public class ButtonlessHotspot : MonoBehaviour
	{
		[SerializeField]
		private MouseEventNotifier m_notifier;

		[SerializeField]
		private Image m_hotspot;

		[SerializeField]
		private Color m_shownColor = Color.white;

		[SerializeField]
		private Color m_hiddenColor = Color.clear;

		[SerializeField]
		private float m_fadeDuration = 0.1f;

		private bool m_isVisible;
		private float m_visiblePercent;

		private void OnEnable()
		{
			m_notifier.OnMouseDownEvents += ShowHotspot;
			m_notifier.OnMouseExitEvents += HideHotspot;
			m_notifier.OnMouseUpEvents += HideHotspot;
		}

		private void OnDisable()
		{
			m_notifier.OnMouseDownEvents -= ShowHotspot;
			m_notifier.OnMouseExitEvents -= HideHotspot;
			m_notifier.OnMouseUpEvents -= HideHotspot;
		}

		private void Update()
		{
			float _targetVisiblePercent;
			float _lerpIncrement;
			
			if (m_isVisible)
			{
				_targetVisiblePercent = 1.0f;
				// The rate is 1/m_fadeDuration per second: with 0.1 s and 0.02 s frames the value
				// moves 0.2 a frame, reaching full in five frames.
				_lerpIncrement = Time.deltaTime / m_fadeDuration;
			}
			else
			{
				_targetVisiblePercent = 0.0f;
				_lerpIncrement = -Time.deltaTime / m_fadeDuration;
			}

			// Clamping lands exactly on 0 or 1, so this check stops recoloring once a fade ends.
			if (m_visiblePercent != _targetVisiblePercent)
			{
				m_visiblePercent = Mathf.Clamp01(m_visiblePercent + _lerpIncrement);
				m_hotspot.color = Color.Lerp(m_hiddenColor, m_shownColor, m_visiblePercent);
			}
		}

		private void ShowHotspot()
		{
			m_isVisible = true;
		}

		private void HideHotspot()
		{
			m_isVisible = false;
		}
	}

}

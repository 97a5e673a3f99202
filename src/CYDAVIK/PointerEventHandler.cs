namespace CYDAVIK
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// A tappable part of a page: a click on it runs OnTapAction, and a press held for
    /// HOLD_DURATION seconds runs OnHoldAction instead; its page sets both.
    /// </summary>
    public class PointerEventHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public const float HOLD_DURATION = 0.5f;

        public Action OnTapAction;
        public Action OnHoldAction;

        private bool m_pressed;
        private bool m_held;
        private float m_pressBegin;

        public void OnPointerDown(PointerEventData eventData)
        {
            m_pressed = true;
            m_held = false;
            m_pressBegin = Time.time;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_pressed = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The click that ends a hold is not a tap.
            if (!m_held && OnTapAction != null)
            {
                OnTapAction();
            }
        }

        private void Update()
        {
            if (m_pressed && !m_held && Time.time - m_pressBegin >= HOLD_DURATION)
            {
                m_held = true;
                if (OnHoldAction != null)
                {
                    OnHoldAction();
                }
            }
        }
    }
}

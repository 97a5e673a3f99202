// Stand-in for Unity's UnityEngine.UI Selectable, Button, Toggle, ToggleGroup, ScrollRect and InputField: their state and events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
        public enum Transition
        {
            ColorTint = 1
        }

        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Transition transition { get; set; } = Transition.ColorTint;

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            // Only the flag counts here. Unity also returns false when a parent CanvasGroup has
            // interactable turned off.
            return interactable;
        }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here. Unity's Button reacts only to the left button.
            if (isActiveAndEnabled && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        ToggleGroup m_group;
        bool m_isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                if (m_group != null)
                {
                    m_group.m_toggles.Remove(this);
                }
                m_group = value;
                if (value != null)
                {
                    value.m_toggles.Add(this);
                    if (m_isOn)
                    {
                        value.NotifyToggleOn(this);
                    }
                }
            }
        }

        // Setting the value raises onValueChanged only when it changes; turning on turns the group's others off.
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                if (value && m_group != null)
                {
                    m_group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here. Unity's Toggle reacts only to the left button.
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return;
            }
            if (m_isOn && m_group != null && !m_group.allowSwitchOff)
            {
                return;
            }
            isOn = !isOn;
        }
    }

    public partial class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in m_toggles.ToList())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        // Dragging moves the content with the pointer along the axes that scroll.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null)
            {
                return;
            }
            Vector2 delta = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            // Moves by the raw pointer delta, without limits. Unity works in the viewport's local
            // space and keeps the content within its movement bounds.
            content.anchoredPosition = content.anchoredPosition + delta;
            // Unity passes normalizedPosition, from 0 to 1, rather than the anchored position.
            onValueChanged.Invoke(content.anchoredPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public partial class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        string m_text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return m_text; }
            set
            {
                string newText = value ?? string.Empty;
                if (m_text == newText)
                {
                    return;
                }
                m_text = newText;
                onValueChanged.Invoke(m_text);
            }
        }
    }
}

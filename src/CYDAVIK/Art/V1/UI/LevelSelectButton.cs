/*
 * A single numbered level button, made of a toggle and a TextMeshPro label. When they are not set
 * in the inspector, Awake finds the toggle on the object and the label on a child named "Label".
 * It then reassigns the label's shared font material shader to the one Shader.Find returns for the
 * same name. A click is forwarded to Click subscribers with the button itself, and SetActiveLabel
 * switches the label between two serialized colors.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace CYDAVIK.Art.V1.UI
{
    public class LevelSelectButton : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Resources name that LevelSelectorView loads the button prefab by.
        /// </summary>
        public static readonly string PREFAB_NAME = "LevelSelectButton";

        public delegate void ClickDelegate(LevelSelectButton levelSelectButton);
        public event ClickDelegate Click;

        /// <summary>
        /// 1-based level number, assigned by LevelSelectorView when it builds the buttons.
        /// </summary>
        [SerializeField]
        private int m_Level;
        [SerializeField]
        private Toggle m_toggle;
        [SerializeField]
        private TextMeshProUGUI m_label;
        [SerializeField]
        private Color m_activeColor;
        [SerializeField]
        private Color m_inactiveColor;

        public int level
        {
            get
            {
                return m_Level;
            }
            set
            {
                m_Level = value;
            }
        }

        public Toggle toggle
        {
            get
            {
                return m_toggle;
            }
        }

        void Awake()
        {
            if (m_toggle == null)
            {
                m_toggle = gameObject.GetComponent<Toggle>();

                if (m_toggle == null)
                {
                    // With no Toggle on the object, Awake stops here and skips both the label
                    // lookup and the shader step.
                    return;
                }
            }

            if (m_label == null)
            {
                // FindChild searches only direct children for the name "Label".
                Transform child = transform.FindChild("Label");

                if (child != null)
                {
                    m_label = child.GetComponent<TextMeshProUGUI>();
                }

            }
            var fontMaterial = m_label.fontSharedMaterial;

            // fontSharedMaterial is shared, so the new shader applies to every text that uses the
            // same material, not only this label.
            fontMaterial.shader = Shader.Find(m_label.fontSharedMaterial.shader.name);
        }

        public void OnPointerClick(PointerEventData pointerEventData)
        {
            // An event with no subscribers is null, so a click is dropped until something
            // subscribes.
            if (Click != null)
            {
                Click(this);
            }
        }

        public void SetLabel(string label)
        {
            // Does nothing when no label was found.
            if (m_label != null)
            {
                m_label.text = label;
            }
        }

        public void SetActiveLabel(bool isActive)
        {
            if (isActive)
            {
                m_label.color = m_activeColor;
            }
            else
            {
                m_label.color = m_inactiveColor;
            }
        }
    }
}

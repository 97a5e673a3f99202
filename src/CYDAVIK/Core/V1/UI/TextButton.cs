/*
 * Adds a label to a Unity UI Button. The label can be a legacy Text, a TextMeshProUGUI, or both.
 * Awake fills in any reference left unassigned in the inspector, and SetText writes the same
 * string to every label it found.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// Class that wraps the functionality of the Unity UI.Button class.
    /// </summary>
    public class TextButton : MonoBehaviour
    {
        [SerializeField]
        private Button m_baseButton;
        [SerializeField]
        private Text m_text;
        [SerializeField]
        private TMPro.TextMeshProUGUI m_textPro;

        /// <summary>
        /// Reads and replaces the event on the wrapped Button, so listeners live on that Button and
        /// not on this component.
        /// </summary>
        public Button.ButtonClickedEvent onClick
        {
            get { return m_baseButton.onClick; }
            set { m_baseButton.onClick = value; }
        }

        public Button baseButton
        {
            get { return m_baseButton; }
            set { m_baseButton = value; }
        }

        // Use this for initialization
        void Awake()
        {
            // Each lookup runs only for a field left empty in the inspector. The Button is looked
            // up on this object, and the labels anywhere among its children.
            if (m_baseButton == null)
            {
                m_baseButton = GetComponent<Button>();
            }

            if (m_text == null)
            {
                m_text = gameObject.GetComponentInChildren<Text>();
            }

            if (m_textPro == null)
            {
                m_textPro = gameObject.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            }

            // The button still works without a label. SetText then does nothing.
            if (m_textPro == null && m_text == null)
            {
                Debug.LogWarning("No Text or TextMeshProUGUI component found as a child of this button!");
            }

        }

        /// <summary>
        /// When both label kinds are present, both get the text. A call made before Awake reaches
        /// only the labels assigned in the inspector.
        /// </summary>
        public void SetText(string text)
        {
            if (m_text != null)
            {
                m_text.text = text;
            }
            if (m_textPro != null)
            {
                m_textPro.text = text;
            }
        }

    }
}

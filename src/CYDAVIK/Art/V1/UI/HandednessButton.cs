/*
 * Switches the handedness setting between left and right on each click and broadcasts the change.
 * Every click flips m_isLeftHand and updates the icon sprite, label text, text alignment and the
 * label's sibling order. It then re-runs translation on the label. Finally it sends a SwapHandSC
 * through Transmitter and runs a SwapHandIC through Facade, both with the new value.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using CYDAVIK.Core.Synapse.V1;
using Core.Localization.LinguaFranca.Runtime;

namespace CYDAVIK.Art.V1.UI
{
    public class HandednessButton : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// English source texts; the label's TextToTranslate component is refreshed after each
        /// assignment so that the shown text is translated from these.
        /// </summary>
        public static readonly string RIGHT_HAND_TEXT = "Right Handed";
        public static readonly string LEFT_HAND_TEXT = "Left Handed";

        public enum Handedness { RIGHT, LEFT }
        public delegate void OnHandednessChangeDelegate(Handedness hand);
        public event OnHandednessChangeDelegate HandednessChange;

        [SerializeField]
        private Sprite m_leftHand;
        [SerializeField]
        private Sprite m_rightHand;
        [SerializeField]
        private Image m_handImage;
        [SerializeField]
        private TextMeshProUGUI m_handText;

        /// <summary>
        /// false means right-handed, so every instance starts right-handed.
        /// </summary>
        private bool m_isLeftHand;

        public void OnPointerClick(PointerEventData pointerEventData)
        {
            m_isLeftHand = !m_isLeftHand;
            
            if (m_isLeftHand)
            {
                m_handImage.sprite = m_rightHand;
                m_handText.text = LEFT_HAND_TEXT;
                m_handText.alignment = TextAlignmentOptions.BottomLeft;
                // First sibling places the label before the image in layout order; the
                // right-handed branch moves it to last instead.
                m_handText.transform.SetAsFirstSibling();
                // Requires a TextToTranslate component on the label object.
                m_handText.GetComponent<TextToTranslate>().RefreshDumpKeyAndTranslate();
            }
            else
            {
                m_handImage.sprite = m_leftHand;
                m_handText.text = RIGHT_HAND_TEXT;
                m_handText.alignment = TextAlignmentOptions.BottomLeft;
                m_handText.transform.SetAsLastSibling();
                m_handText.GetComponent<TextToTranslate>().RefreshDumpKeyAndTranslate();
            }
            // Sent only after the UI has been updated; the signal and the input command carry the
            // same value.
            Transmitter.instance.Send(new SwapHandSC(m_isLeftHand));
            Facade.instance.Run(new SwapHandIC(m_isLeftHand));
        }

    }
}

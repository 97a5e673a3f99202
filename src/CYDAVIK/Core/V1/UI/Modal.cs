using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// A dialog shown over the UI layer. It is shown and hidden through its CanvasGroup's alpha, or
    /// its object when it has none. Accept and cancel call their callbacks and close it; the device's
    /// back button cancels it. It raises LoseFocus when it closes.
    /// </summary>
    public class Modal : MonoBehaviour, ISynapseListener<NativeBackButtonPressedSC>
    {
        /// <summary>
        /// What a modal is created with.
        /// </summary>
        public class Parameters
        {
            public string m_title;
            public string m_message;
            public Action m_acceptCallback;
            public Action m_cancelCallback;
        }

        [SerializeField]
        protected TextButton m_acceptButton;
        [SerializeField]
        protected Text m_title;
        [SerializeField]
        protected Text m_message;
        [SerializeField]
        protected TextMeshProUGUI m_titlePro;
        [SerializeField]
        protected TextMeshProUGUI m_messagePro;
        [SerializeField]
        protected CanvasGroup m_canvasGroup;

        public event Action LoseFocus;

        public Action Accept { get; set; }
        public Action Cancel { get; set; }

        protected virtual void Awake()
        {
            if (m_canvasGroup == null)
            {
                m_canvasGroup = GetComponent<CanvasGroup>();
            }
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void Show()
        {
            SetVisible(true);
        }

        public virtual void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool visible)
        {
            if (m_canvasGroup == null)
            {
                gameObject.SetActive(visible);
                return;
            }
            m_canvasGroup.alpha = visible ? 1f : 0f;
        }

        public virtual void Close()
        {
            if (LoseFocus != null)
            {
                LoseFocus();
            }
            Destroy(gameObject);
        }

        protected virtual void OnAcceptButton()
        {
            if (Accept != null)
            {
                Accept();
            }
            Close();
        }

        protected void OnCancelButton()
        {
            if (Cancel != null)
            {
                Cancel();
            }
            Close();
        }

        public virtual void HandleNativeBackButtonPressed()
        {
            OnCancelButton();
        }

        /// <summary>
        /// A hidden modal leaves the back button to others.
        /// </summary>
        public void HandleSC(NativeBackButtonPressedSC command)
        {
            if (m_canvasGroup == null || m_canvasGroup.alpha > 0f)
            {
                HandleNativeBackButtonPressed();
            }
        }
    }
}

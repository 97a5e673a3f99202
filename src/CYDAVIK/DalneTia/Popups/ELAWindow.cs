namespace CYDAVIK.DalneTia.Popups
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A popup window: a title, a message and one button per label. A pressed button hands its
    /// label to the window's callback and closes the window.
    /// </summary>
    public class ELAWindow : MonoBehaviour
    {
        [SerializeField]
        protected Text m_title;
        [SerializeField]
        protected Text m_message;
        [SerializeField]
        protected List<Button> m_buttons = new List<Button>();

        private Action<string> m_externalCallBack;

        public virtual void InitAndShowWidow(string title, string message, string windowsStyle, Action<string> externalCallBack, List<string> lables, List<Texture2D> images, bool blockCollect = true)
        {
            m_title.text = title;
            m_message.text = message;
            m_externalCallBack = externalCallBack;
            for (int i = 0; i < m_buttons.Count; i++)
            {
                bool used = lables != null && i < lables.Count;
                m_buttons[i].gameObject.SetActive(used);
                if (used)
                {
                    string label = lables[i];
                    m_buttons[i].GetComponentInChildren<Text>().text = label;
                    m_buttons[i].onClick.AddListener(() => OnWindowButtonPressed(label));
                }
            }
            gameObject.SetActive(true);
        }

        public virtual void OnWindowButtonPressed(string buttonName)
        {
            if (m_externalCallBack != null)
            {
                m_externalCallBack(buttonName);
            }
            CloseWindow();
        }

        public void CloseWindow()
        {
            Destroy(gameObject);
        }
    }
}

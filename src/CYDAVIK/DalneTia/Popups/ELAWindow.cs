using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Analytics.V1;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// A popup window: a title, a message and one button per label. A pressed button hands its
    /// name to the window's callback and closes the window.
    /// </summary>
    public class ELAWindow : MonoBehaviour
    {
        [SerializeField]
        protected Text m_title;
        [SerializeField]
        protected Text m_message;
        [SerializeField]
        protected List<Button> m_buttons = new List<Button>();

        /// <summary>
        /// The Resources path of a prefab added under the window when it shows; empty for none.
        /// </summary>
        protected string m_additionalContentJson;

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
                    string buttonName = m_buttons[i].name;
                    m_buttons[i].GetComponentInChildren<Text>().text = lables[i];
                    m_buttons[i].onClick.AddListener(() => OnWindowButtonPressed(buttonName));
                }
            }
            if (!string.IsNullOrEmpty(m_additionalContentJson))
            {
                UnityEngine.Object content = Resources.Load(m_additionalContentJson);
                if (content != null)
                {
                    Instantiate(content, transform, false);
                }
                else
                {
                    Debug.LogWarning("No additional content at " + m_additionalContentJson);
                }
            }
            StartAnalyticsView();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Called as the window shows; a window that reports its view calls AnalyticsReportView.
        /// </summary>
        public virtual void StartAnalyticsView()
        {
        }

        protected void AnalyticsReportView()
        {
            AnalyticsReceiver.instance.LogEvent(new CustomAnalyticsEvent("native popups:native view:" + GetType().Name));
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

        protected virtual void OnDestroy()
        {
            WindowsManager.instance.OnWindowDestroyed(this);
        }
    }
}

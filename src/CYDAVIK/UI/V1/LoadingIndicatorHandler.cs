/*
 * Turns one app-wide loading spinner on and off. When no indicator object is assigned, Awake
 * builds an empty child named "ProgressIndicator" so that ShowProgressIndicator has an object to
 * toggle.
 */
namespace CYDAVIK.UI.V1
{
    using UnityEngine;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Shows and hides the app-wide loading spinner, its child object "ProgressIndicator".
    /// </summary>
    public class LoadingIndicatorHandler : MonoSingleton<LoadingIndicatorHandler>
    {
        public const string INDICATOR_NAME = "ProgressIndicator";

        public string m_advertisingID = string.Empty;

        [SerializeField]
        private GameObject m_progressIndicator;

        protected override void Awake()
        {
            base.Awake();
            if (m_progressIndicator == null)
            {
                m_progressIndicator = new GameObject(INDICATOR_NAME);
                m_progressIndicator.transform.SetParent(transform, false);
                // The built indicator starts hidden until ShowProgressIndicator(true) is called.
                m_progressIndicator.SetActive(false);
            }
        }

        public void ShowProgressIndicator(bool show, string message = null)
        {
            // The indicator's own active state follows show directly.
            m_progressIndicator.SetActive(show);
        }
    }
}

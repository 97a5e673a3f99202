namespace CYDAVIK.DalneTia.Webview
{
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Hosts the in-app HTML webview, with its cookie store.
    /// </summary>
    public class UnityWebviewController : MonoSingleton<UnityWebviewController>
    {
        public global::Webview.WebviewObject m_Webview;

        public string userAgent
        {
            get { return m_Webview.userAgent; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_Webview == null)
            {
                m_Webview = gameObject.AddComponent<global::Webview.WebviewObject>();
            }
        }
    }
}

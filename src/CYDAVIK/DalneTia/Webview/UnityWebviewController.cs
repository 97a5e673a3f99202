namespace CYDAVIK.DalneTia.Webview
{
    using CYDAVIK.Core.Synapse.V1;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Hosts the in-app HTML webview, with its cookie store. The webview is suspended while a popup
    /// covers the screen.
    /// </summary>
    public class UnityWebviewController : MonoSingleton<UnityWebviewController>, ISynapseListener<PopupInstantiatedSC>, ISynapseListener<AllPopupsDestroyedSC>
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

        public void HandleSC(PopupInstantiatedSC command)
        {
            m_Webview.enabled = false;
        }

        public void HandleSC(AllPopupsDestroyedSC command)
        {
            m_Webview.enabled = true;
        }
    }
}

using UnityEngine;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.UI;

namespace CYDAVIK.ParentDashboard.V1
{
    /// <summary>
    /// The page telling parents how to follow the app on WeChat. Its view is loaded over the UI
    /// layer the first time it shows.
    /// </summary>
    public class WeChatPage : MonoSingleton<WeChatPage>
    {
        public const string VIEW_PREFAB_PATH = "Pages/WeChatPage";

        private GameObject m_view;

        public void Show()
        {
            if (m_view == null)
            {
                UILayer uiLayer = UILayer.Find();
                m_view = (GameObject)Instantiate(Resources.Load(VIEW_PREFAB_PATH), uiLayer != null ? uiLayer.transform : null, false);
            }
            m_view.SetActive(true);
        }
    }
}

namespace CYDAVIK.DalneTia.Webview
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using CYDAVIK.Core.V1;
    using CYDAVIK.Core.V1.UI;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// Opens the parent section's web pages in a popup over the UI layer: the popup's header takes
    /// the page's colour, and the app's webview loads the page from the site.
    /// </summary>
    public class ParentWebviewPopupLoader : MonoSingleton<ParentWebviewPopupLoader>
    {
        public enum ParentWebviewPopups
        {
            PROGRESS_TRACKER,
            PRIVACY_POLICY,
            TERMS_AND_CONDITIONS,
            TUTOR_IQ
        }

        public const string POPUP_PREFAB_PATH = "Popups/ParentWebviewPopup";
        public const string HEADER_NAME = "Header";

        private static readonly Dictionary<ParentWebviewPopups, string> PAGES = new Dictionary<ParentWebviewPopups, string>
        {
            { ParentWebviewPopups.PROGRESS_TRACKER, "html5/parents/progress_tracking" },
            { ParentWebviewPopups.PRIVACY_POLICY, "html5/parents/privacy_policy" },
            { ParentWebviewPopups.TERMS_AND_CONDITIONS, "html5/parents/terms_and_conditions" },
            { ParentWebviewPopups.TUTOR_IQ, "html5/parents/tutoriq" }
        };

        /// <summary>
        /// Opens the page in a popup whose header, shown when showHeader is set, takes hexColor
        /// (e.g. "fab000").
        /// </summary>
        public void Load(ParentWebviewPopups page, string hexColor, bool showHeader)
        {
            UILayer uiLayer = UILayer.Find();
            GameObject popup = (GameObject)Instantiate(Resources.Load(POPUP_PREFAB_PATH), uiLayer != null ? uiLayer.transform : null, false);
            Image header = popup.transform.Find(HEADER_NAME).GetComponent<Image>();
            int rgb = Convert.ToInt32(hexColor, 16);
            header.color = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
            header.gameObject.SetActive(showHeader);
            UnityWebviewController.instance.m_Webview.LoadURL(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl) + PAGES[page]);
        }
    }
}

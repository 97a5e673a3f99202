/*
 * Adjusts analytics area names for native screens and webviews by stripping or adding native and
 * html5 member prefixes around the base translator's page area.
 */
using System;
using CYDAVIK.Analytics.V1;

namespace ELA.Analytics
{
    public class ELAAnalyticsTranslator : AnalyticsTranslator
    {
        protected override string GetNativePageArea()
        {
            // "native member::home" becomes "home" and then "native home"; "native
            // non-member::settings" becomes "native settings"; a null area gives "native ".
            string nativeArea = m_pageArea ?? string.Empty;
            if (nativeArea != null && nativeArea.Contains("native non-member::"))
            {
                nativeArea = nativeArea.Replace("native non-member::", string.Empty);
            }
            if (nativeArea.StartsWith("native member::"))
            {
                nativeArea = nativeArea.Replace("native member::", string.Empty);
            }
            if (nativeArea.StartsWith("native"))
            {
                return nativeArea;
            }
            return "native " + nativeArea;
        }

        protected override string GetWebviewPageArea()
        {
            string webviewArea = m_pageArea ?? string.Empty;
            // Keeps only the text after the last "native" before adding the html5 prefix; an area
            // without it, such as "home", gives "html5 member::home".
            if (webviewArea.Contains("native"))
            {
                int indexOfNativeEnd = webviewArea.LastIndexOf("native") + "native".Length - 1;
                webviewArea = webviewArea.Substring(indexOfNativeEnd + 1);
            }
            return ("html5 member::" + webviewArea).Trim();
        }

		protected override void SetAreaAndPageInfoForPayload(BaseEventLogPayload eventLogObject)
		{
            base.SetAreaAndPageInfoForPayload(eventLogObject);
            // Removes the member prefix anywhere in the area the base class set.
            if (eventLogObject.m_area.Contains("native member::"))
            {
                eventLogObject.m_area = eventLogObject.m_area.Replace("native member::", string.Empty);
            }
        }
	}
}

/*
 * Fills in navigation parameters before a scene load. It shows the progress indicator when cid is
 * present, then for four lesson-related keys it copies a value from the webview's site-root cookie
 * whenever the caller did not supply that key. The dictionary is changed in place, so the added
 * keys travel on with the same load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Analytics.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.WebServices.V1;
using CYDAVIK.UI.V1;


namespace CYDAVIK.Core.V1.Scenes
{
    // Handles the loading of unity scenes based on Synapse Loading Commands of various  content bundles
    public class ELASceneLoader : SceneLoader
    {
        protected override void HandleNavigateParameters(Dictionary<string, string> navigateParameters)
        {
            // Only the presence of cid matters here; its value is not read.
            if (navigateParameters.ContainsKey("cid"))
            {
                LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
            }
            LoadCookie(navigateParameters, "pathid");
            LoadCookie(navigateParameters, "member_lesson_id");
            LoadCookie(navigateParameters, "teachers_lessons_id");
            LoadCookie(navigateParameters, "lessonid");
        }
        private void LoadCookie(Dictionary<string, string> navigateParameters, string cookieKey)
        {
            // A key already in the parameters wins, and its cookie is left untouched.
            if (!navigateParameters.ContainsKey(cookieKey))
            {
                // Without a live webview controller and webview no cookie can be read, so the key
                // stays absent.
                if (UnityWebviewController.instance && UnityWebviewController.instance.m_Webview)
                {
                    string result = UnityWebviewController.instance.m_Webview.GetCookie(
                        WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl), cookieKey);

                    Debug.Log("looking for " + cookieKey + " and found : " + result);
                    // An empty cookie or the value 0 counts as unset, so a lessonid cookie of 0
                    // adds nothing.
                    if (!string.IsNullOrEmpty(result) && !result.Equals("0"))
                    {
                        navigateParameters.Add(cookieKey, result);
                        // After copying, the cookie is overwritten with an empty value, so a later
                        // navigation does not pick up the same value again.
                        UnityWebviewController.instance.m_Webview.SetCookie(
                        WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl),
                            cookieKey, string.Empty, ".dalnetia.com");
                        Debug.Log("adding " + cookieKey + ":" + result + " to nav params");
                    }
                }
            }
        }
    }
}

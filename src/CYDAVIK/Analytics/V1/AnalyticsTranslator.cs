namespace CYDAVIK.Analytics.V1
{
    using System.Collections.Generic;
    using UnityEngine.SceneManagement;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Turns the app's state into analytics payloads. The page area, the scene last loaded, is
    /// named for the native views and for the webview; subclasses set the naming rules.
    /// </summary>
    public class AnalyticsTranslator : MonoSingleton<AnalyticsTranslator>
    {
        protected string m_pageArea;

        protected override void Awake()
        {
            base.Awake();
            SceneManager.sceneLoaded += (scene, mode) => m_pageArea = scene.name;
        }

        public BaseEventLogPayload GetBaseEventLogPayloadForActivities(Dictionary<string, string> args)
        {
            BaseEventLogPayload payload = new BaseEventLogPayload();
            payload.m_parameters = new Dictionary<string, string>(args);
            SetAreaAndPageInfoForPayload(payload);
            return payload;
        }

        protected virtual string GetNativePageArea()
        {
            return m_pageArea ?? string.Empty;
        }

        protected virtual string GetWebviewPageArea()
        {
            return m_pageArea ?? string.Empty;
        }

        protected virtual void SetAreaAndPageInfoForPayload(BaseEventLogPayload eventLogObject)
        {
            eventLogObject.m_area = GetNativePageArea();
            eventLogObject.m_page = GetWebviewPageArea();
        }
    }
}

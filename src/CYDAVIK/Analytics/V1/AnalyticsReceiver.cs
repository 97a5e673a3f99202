namespace CYDAVIK.Analytics.V1
{
    using System.Collections.Generic;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Where the app logs its analytics events: each becomes a payload, placed by the analytics
    /// translator, and waits in the reporter's queue.
    /// </summary>
    public class AnalyticsReceiver : MonoSingleton<AnalyticsReceiver>
    {
        public const string EVENT_KEY = "event";
        public const string CLICK_EVENT = "click";
        public const string SENDER_KEY = "sender";

        /// <summary>
        /// A tap on the named sender, e.g. "native parents:native language toggle:en_US". Area,
        /// page, forceSend and the extra parameters act as in a CustomAnalyticsEvent.
        /// </summary>
        public void LogClickEvent(string sender, string area = null, string page = null, bool forceSend = false, Dictionary<string, string> parameters = null)
        {
            Dictionary<string, string> clickParameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
            clickParameters[SENDER_KEY] = sender;
            LogEvent(new CustomAnalyticsEvent(CLICK_EVENT, area, page, clickParameters, forceSend));
        }

        public void LogEvent(CustomAnalyticsEvent analyticsEvent)
        {
            Dictionary<string, string> parameters = analyticsEvent.m_parameters == null
                ? new Dictionary<string, string>() : new Dictionary<string, string>(analyticsEvent.m_parameters);
            parameters[EVENT_KEY] = analyticsEvent.m_eventName;
            BaseEventLogPayload payload = AnalyticsTranslator.instance.GetBaseEventLogPayloadForActivities(parameters);
            payload.m_area = analyticsEvent.m_area ?? payload.m_area;
            payload.m_page = analyticsEvent.m_page ?? payload.m_page;
            AnalyticsReporter.instance.QueueEvent(payload);
            if (analyticsEvent.m_forceSend)
            {
                AnalyticsReporter.instance.ForceSend();
            }
        }
    }
}

namespace CYDAVIK.Analytics.V1
{
    using System.Collections.Generic;

    /// <summary>
    /// A named analytics event. Area and page, when given, replace the ones the analytics
    /// translator names; forceSend sends the queued events at once.
    /// </summary>
    public class CustomAnalyticsEvent
    {
        public string m_eventName;
        public string m_area;
        public string m_page;
        public Dictionary<string, string> m_parameters;
        public bool m_forceSend;

        public CustomAnalyticsEvent(string eventName, string area = null, string page = null, Dictionary<string, string> parameters = null, bool forceSend = false)
        {
            m_eventName = eventName;
            m_area = area;
            m_page = page;
            m_parameters = parameters;
            m_forceSend = forceSend;
        }
    }
}

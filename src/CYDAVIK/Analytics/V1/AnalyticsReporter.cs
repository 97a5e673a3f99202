namespace CYDAVIK.Analytics.V1
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using CYDAVIK.Core.V1;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// Queues analytics events and sends them to the analytics endpoint.
    /// </summary>
    public class AnalyticsReporter : MonoSingleton<AnalyticsReporter>
    {
        public const string LOG_EVENTS_ENDPOINT = "analytics_log_events";

        private readonly List<BaseEventLogPayload> m_queue = new List<BaseEventLogPayload>();

        public void QueueEvent(BaseEventLogPayload payload)
        {
            m_queue.Add(payload);
        }

        /// <summary>
        /// Sends the queued events now, rather than with the next batch.
        /// </summary>
        public void ForceSend()
        {
            if (m_queue.Count == 0)
            {
                return;
            }
            var args = new Dictionary<string, string>();
            args["events"] = JsonConvert.SerializeObject(m_queue);
            m_queue.Clear();
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<Payload>>(LOG_EVENTS_ENDPOINT, args, response => { });
        }
    }
}

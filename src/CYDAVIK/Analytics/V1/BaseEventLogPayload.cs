namespace CYDAVIK.Analytics.V1
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// The analytics part of a request: where in the app it happened, and its parameters.
    /// </summary>
    public class BaseEventLogPayload
    {
        [JsonProperty("area")]
        public string m_area;
        [JsonProperty("page")]
        public string m_page;
        [JsonProperty("parameters")]
        public Dictionary<string, string> m_parameters;
    }
}

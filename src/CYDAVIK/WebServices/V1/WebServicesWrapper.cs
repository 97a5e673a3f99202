namespace CYDAVIK.WebServices.V1
{
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using UnityEngine;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// The client of the app's web services, with the table of server domains. The domains start
    /// from the settings file in StreamingAssets.
    /// </summary>
    public class WebServicesWrapper : MonoSingleton<WebServicesWrapper>
    {
        public const string SETTINGS_FILE = "WebServicesSettings.json";

        public enum DomainKey
        {
            SiteRootUrl,
            CdnContentRootUrl
        }

        private class Settings
        {
            [JsonProperty(PropertyName = "root_url")]
            public string m_rootUrl;
            [JsonProperty(PropertyName = "api_domains")]
            public Dictionary<string, string> m_apiDomains = new Dictionary<string, string>();
        }

        private Settings m_settings;

        protected override void Awake()
        {
            base.Awake();
            m_settings = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, SETTINGS_FILE)));
        }

        public string GetDomainWithKey(DomainKey key)
        {
            string domain;
            return m_settings.m_apiDomains.TryGetValue(key.ToString(), out domain) ? domain : string.Empty;
        }
    }
}

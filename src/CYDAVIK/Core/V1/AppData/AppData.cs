/*
 * Holds the build's settings, read from AppData.json in StreamingAssets with Newtonsoft.Json.
 * Every public property goes through the lazy data getter, so the file is read the first time any
 * of them is used and is kept after that.
 */
namespace CYDAVIK.Core.V1.AppData
{
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// The build's own data: its store and store ids, its market and its Facebook app id, read from AppData.json
    /// in StreamingAssets.
    /// </summary>
    public static class AppData
    {
        private class Data
        {
            [JsonProperty("facebook_app_id")]
            public string m_facebookAppID;
            [JsonProperty("store")]
            public string m_store;
            [JsonProperty("store_ids")]
            public Dictionary<string, string> m_storeID = new Dictionary<string, string>();
            [JsonProperty("market")]
            public MarketInfo m_market;
        }

        private static Data m_data;

        private static Data data
        {
            get
            {
                if (m_data == null)
                {
                    // If reading or parsing throws, m_data stays null, so the next access tries
                    // the file again.
                    m_data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "AppData.json")));
                }
                return m_data;
            }
        }

        public static string FacebookAppID
        {
            get { return data.m_facebookAppID; }
            // Changes only the copy held in memory; nothing here writes it back to the file.
            set { data.m_facebookAppID = value; }
        }

        public static string Store
        {
            get { return data.m_store; }
        }

        public static Dictionary<string, string> StoreID
        {
            get { return data.m_storeID; }
        }

        public static MarketInfo Market
        {
            get { return data.m_market; }
        }
    }
}

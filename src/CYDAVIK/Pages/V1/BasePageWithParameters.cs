namespace CYDAVIK.Pages.V1
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using UnityEngine;
    using CYDAVIK.UnityAudio.V1;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// A page whose sounds are listed by the server. At Start it asks the asset list for its
    /// m_assetsKey; by default each sound "name" listed there is preloaded as content audio with the
    /// id "&lt;key&gt;_&lt;name&gt;" from the path given, each config passing through
    /// ModifyParamsOnSoundConfig, and each load is reported to OnSoundLoaded.
    /// </summary>
    public abstract class BasePageWithParameters : BasePage
    {
        public const string ASSETS_ENDPOINT = "unity_get_assets";

        [SerializeField]
        protected string m_assetsKey;

        /// <summary>
        /// Whether the page is enabled, and so may start what it shows.
        /// </summary>
        protected bool available { get; private set; }

        protected virtual void OnEnable()
        {
            available = true;
        }

        protected virtual void OnDisable()
        {
            available = false;
        }

        protected override void Start()
        {
            base.Start();
            if (string.IsNullOrEmpty(m_assetsKey))
            {
                return;
            }
            // The endpoint takes a JSON array holding one array of keys, e.g. [["farm_landing"]].
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("arguments", JsonConvert.SerializeObject(new object[] { new string[] { m_assetsKey } }));
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<GetAssetsPayload>>(ASSETS_ENDPOINT, args,
                data => OnReceivedData(data ?? new CYDAVIKWebServicesResponse<GetAssetsPayload>()));
        }

        /// <summary>
        /// The asset list's answer; its payload is null when the request failed.
        /// </summary>
        protected virtual void OnReceivedData(CYDAVIKWebServicesResponse<GetAssetsPayload> data)
        {
            Dictionary<string, string> sounds;
            if (data.m_payload == null || !data.m_payload.m_assets.TryGetValue(m_assetsKey, out sounds))
            {
                Debug.LogError("Could not download assets list from GetAssets, using key: " + m_assetsKey);
                return;
            }
            foreach (KeyValuePair<string, string> kvp in sounds)
            {
                SoundConfigParamObject config = new SoundConfigParamObject
                {
                    m_uniqueId = m_assetsKey + "_" + kvp.Key,
                    m_pathToClip = kvp.Value,
                    m_groupType = AudioGroupType.CONTENT_AUDIO
                };
                ModifyParamsOnSoundConfig(ref config, kvp);
                UnityAudioPlayerController.instance.PreloadSound(config, OnSoundLoaded);
            }
        }

        protected virtual void ModifyParamsOnSoundConfig(ref SoundConfigParamObject paramObject, KeyValuePair<string, string> kvp)
        {
        }

        protected virtual void OnSoundLoaded(bool success, string id)
        {
        }
    }
}

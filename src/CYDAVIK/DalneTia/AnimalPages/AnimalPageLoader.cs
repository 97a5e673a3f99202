namespace CYDAVIK.DalneTia.AnimalPages
{
    using UnityEngine;
    using System.Collections.Generic;
    using Assets.V2;
    using WebServices.V1;
    using Newtonsoft.Json;
    using Pages.V1;
    using Core.Synapse.V1;

    /// <summary>
    /// Animal page loader
    /// </summary>
    public class AnimalPageLoader : DynamicBasePageLoader, ISynapseListener<ChangeAnimalPageSC>
    {
        /// <summary>
        /// Content creator set a json with different texts based on the id of the animal, we reference those assets to download
        /// </summary>
        private const string ADDITIONAL_JSON_FILENAME = "_additional_json";

        /// <summary>
        /// Creator json containing data about all the animals in the world and the tags for AnalyticsHelper
        /// </summary>
        private const string ANIMAL_INFO_ENDPOINT = "animal_get_info";

        /// <summary>
        /// API End point to get the assets, we will need foreign assets
        /// </summary>
        private const string ASSETS_ENDPOINT = "unity_get_assets";

        /// <summary>
        /// Key to get list to form a bundle
        /// </summary>
        private const string ASSETS_KEY = "animal_pages_";

        /// <summary>
        /// Asset bundle request name
        /// </summary>
        public static readonly string ASSET_BUNDLE_KEY = "AnimalPageUI";

        /// <summary>
        /// Resources prefab name
        /// </summary>
        public static readonly string PREFAB_NAME = "Pages/AnimalPageUI";

        /// <summary>
        /// Animal id
        /// </summary>
        private string m_id = null;

        /// <summary>
        /// Animal Info for the specified animal
        /// </summary>
        private AnimalInfo m_animalInfo = null;

        /// <summary>
        /// List containing only the ids of the animals.
        /// </summary>
        private List<string> m_animalList = null;

        /// <summary>
        /// Download list of the assets for the animal page, currently we are using it for `choice` files only.
        /// </summary>
        private Dictionary<string, string> m_audioAssets = new Dictionary<string, string>();

        /// <summary>
        /// Called on first frame
        /// </summary>
        private void Start()
        {
            // The page needs an "id" navigation parameter; the same id drives both the cached
            // animal info lookup and the asset key.
            m_id = CYDAVIK.Core.V1.Scenes.SceneLoader.instance.navigateParameters["id"];
            LoadPage();
        }

        /// <summary>
        /// Handle change page SC
        /// </summary>
        /// <param name="command">Animal id</param>
        public void HandleSC(ChangeAnimalPageSC command)
        {
            // A page already on screen can be switched to another animal; LoadPage reuses the
            // existing instance rather than creating a new one.
            m_id = command.m_parameters["id"];
            LoadPage();
        }

        /// <summary>
        /// Load page
        /// </summary>
        private void LoadPage()
        {
            // get animal info from the creator json
            m_animalInfo = ((ELAMWSDataCache)MWSDataCache.instance).GetAnimalInfo(m_id);
            // Without animal info there is no fact list or name to build audio ids from, so the
            // page is left unloaded.
            if (m_animalInfo == null)
            {
                Debug.LogError("Cannot load animal page without animal info");
                return;
            }

            // The neighbour list depends on whether the animal belongs to the "farm" section, so
            // farm and non-farm animals are listed separately.
            m_animalList = ((ELAMWSDataCache)MWSDataCache.instance).GetAnimalEnumerate(m_animalInfo.m_section == "farm");

            //
            // Download the list of extra audio `choice` files that we are expecting.
            //

            Dictionary<string, string> assetData = new Dictionary<string, string>();
            // The endpoint expects its arguments as a JSON array holding one array of keys, e.g.
            // [["animal_pages_lion"]] for id "lion".
            assetData.Add("arguments", JsonConvert.SerializeObject(new object[]
            {
                new string[] { ASSETS_KEY + m_id }
            }));
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<GetAssetsPayload>>(ASSETS_ENDPOINT, assetData, OnAudioAssetsDownloaded);
        }

        /// <summary>
        /// On asset list response method
        /// </summary>
        /// <param name="data">Payload data</param>
        private void OnAudioAssetsDownloaded(CYDAVIKWebServicesResponse<GetAssetsPayload> data)
        {
            // A failed request or a missing key is logged but not fatal: the page still loads,
            // with no audio map, not the one of an animal shown before.
            if (data != null && data.m_payload != null && data.m_payload.m_assets.ContainsKey(ASSETS_KEY + m_id))
            {
                m_audioAssets = data.m_payload.m_assets[ASSETS_KEY + m_id];
            }
            else
            {
                Debug.LogError("Could not download assets list from GetAssets, using key: animal_pages_" + m_id);
                m_audioAssets = new Dictionary<string, string>();
            }

            // load the page
            m_additionalContentJson = m_id + ADDITIONAL_JSON_FILENAME;
            m_mainUIAssetSource = AssetSourceType.RESOURCES_ALWAYS_IN_BUILD;
            // Only the first load instantiates the prefab; later animal changes reuse the instance
            // and refresh its data in place.
            if (m_gameObjectInstance == null)
            {
                BundleStorage.instance.GetInstantiatedGameObject(PREFAB_NAME, OnGetInstantiatedGameObject, null, this);
            }
            else
            {
                AnimalPage page = m_gameObjectInstance.GetComponent<AnimalPage>();
                SetupPage(page);
                // On the first load this extraction step is not called here.
                ExtractAdditionalAssets();
            }
        }

        /// <summary>
        /// Asset bundle response method
        /// </summary>
        /// <param name="isSuccess">Is success</param>
        /// <param name="obj">GameObject</param>
        /// <param name="info">Bundle request info</param>
        public void OnGetInstantiatedGameObject(bool isSuccess, GameObject obj, AssetBundleRequest info)
        {
            // On failure nothing is set up and the page stays blank; no retry is made.
            if (!isSuccess || obj == null)
            {
                Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
                return;
            }

            AnimalPage page = InitControllerOfType<AnimalPage>(obj);
            SetupPage(page);
        }

        /// <summary>
        /// Activate and setup page
        /// </summary>
        /// <param name="page">Page data</param>
        private void SetupPage(AnimalPage page)
        {
            // The id is passed before the info, list and audio map, so the page knows which animal
            // the data belongs to.
            page.Initialize(m_id);
            page.SetAnimalInfo(m_animalList, m_animalInfo);
            page.SetAudioMap(m_audioAssets);
            page.SetBundleName(ASSET_BUNDLE_KEY);
        }
    }
}

/*
 * Provides a test screen that starts an activity from a typed category ID and loads the scene for
 * the activity type the server returns. Awake restores the last CID and scene-name inputs from
 * PlayerPrefs, hooks the enter button and reads the JSON "ScenesMap" text resource into
 * m_scenesMap. A click raises EnterCID, saves both inputs and calls
 * ActivityApiHandler.StartActivity with just "cid". OnApiComplete then maps the returned activity
 * type to a scene name and sends LoadSceneSC carrying the cid, or logs an error. Create and Find
 * locate the screen by its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Test.V1
{
    public class TestActivityCidCatch : MonoBehaviour
    {
        protected static readonly string PREFAB_NAME = "TestActivityUILayer";
        protected static readonly string CONTAINER_NAME = "TestActivityUILayer";

        protected static readonly string START_ACTIVITY_ENDPOINT = WebClientBridge.USER_START_ACTIVITY;

        // Test Account
        protected static readonly string TEST_LOGIN = "tester@qa.example";
        protected static readonly string TEST_PASSWORD = "<TEST_PASSWORD>";

        /// <summary>
        /// PlayerPrefs keys under which both inputs are written on each click and read back in
        /// Awake.
        /// </summary>
        private const string CID_PREFKEY = "TestActivityCidCatch.m_cidField";
        private const string SCENE_PREFKEY = "TestActivityCidCatch.m_sceneNameField";

        public delegate void EnterCIDDelegate(string cid);
        public event EnterCIDDelegate EnterCID;

        [SerializeField] protected InputField m_cidField = null;
        [SerializeField] protected InputField m_sceneNameField = null;
        [SerializeField] protected Button m_enterButton = null;
        [SerializeField] protected Text m_placeholderText = null;

        /// <summary>
        /// Maps activity type to scene name; filled in Awake and read in OnApiComplete.
        /// </summary>
        protected Dictionary<string, string> m_scenesMap;

        public void EnableButton()
        {
            m_enterButton.enabled = true;
        }

        public static TestActivityCidCatch Create(string placeholderText = "")
        {
            var container = Instantiate(Resources.Load(PREFAB_NAME)) as GameObject;
            TestActivityCidCatch text = container.GetComponent<TestActivityCidCatch>();
            // Named so that Find, which looks up CONTAINER_NAME, locates this instance.
            container.name = CONTAINER_NAME;
            // If the prefab is active, Awake already ran inside Instantiate and enabled the
            // button, so the button stays disabled until EnableButton is called.
            text.m_enterButton.enabled = false;
           
            // A placeholder of length zero keeps the prefab's own text.
            if (placeholderText.Length > 0)
            {
                text.m_placeholderText.text = placeholderText;
            }

            return text;
        }

        public static TestActivityCidCatch Find()
        {
            var UIContainer = GameObject.Find(CONTAINER_NAME);
            TestActivityCidCatch text = null;

            if (UIContainer != null)
            {
                text = UIContainer.GetComponent<TestActivityCidCatch>();
            }

            return text;
        }

        public void Delete()
        {
            Destroy(gameObject);
        }

        private void EnterButtonClick()
        {
            HandleInputText(m_cidField.text);
        }

        private void HandleInputText(string inputText)
        {
            if (EnterCID != null)
            {
                EnterCID(inputText);
            }

            // Written after the EnterCID handlers and before the request, so later Awake calls
            // read these values whatever the request returns.
            PlayerPrefs.SetString(SCENE_PREFKEY, m_sceneNameField.text);
            PlayerPrefs.SetString(CID_PREFKEY, m_cidField.text);

            MakeApiCall();
        }

        private void MakeApiCall()
        {
            var parameters = new Dictionary<string, string>();
            parameters["cid"] = m_cidField.text;
            // The response type fixes the payload to StartPuzzleActivityPayload<JigsawLevel>,
            // whatever type the server reports.
            new ActivityApiHandler().StartActivity<CYDAVIKWebServicesResponse<StartPuzzleActivityPayload<JigsawLevel>>>(parameters, OnApiComplete);
        }

        private void OnApiComplete(CYDAVIKWebServicesResponse<StartPuzzleActivityPayload<JigsawLevel>> apiResponse)
        {
            // A null response comes from a failed request; a scene loads only when the returned
            // activity type is a key of m_scenesMap.
            if (apiResponse != null && apiResponse.m_success && m_scenesMap.ContainsKey(apiResponse.m_payload.m_engineInfo.m_activityInfo.m_type))
            {
                var sceneName = m_scenesMap[apiResponse.m_payload.m_engineInfo.m_activityInfo.m_type];
                var dataPackage = new Dictionary<string, string>();
                dataPackage["cid"] = m_cidField.text;

                Transmitter.instance.Send(new LoadSceneSC(sceneName, dataPackage, false));
            }
            else
            {
                // Logs "none" without a successful response, otherwise the type that had no entry
                // in the map.
                var activityType = (apiResponse != null && apiResponse.m_success) ? apiResponse.m_payload.m_engineInfo.m_activityInfo.m_type : "none";
                Debug.LogError("Wrong response or unknown activity type=" + activityType);
            }
        }

        private void Awake()
        {
            // The current field text is the fallback, so the prefab's values stay until something
            // has been saved.
            m_sceneNameField.text = PlayerPrefs.GetString(SCENE_PREFKEY, m_sceneNameField.text);
            m_cidField.text = PlayerPrefs.GetString(CID_PREFKEY, m_cidField.text);
            m_enterButton.onClick.AddListener(EnterButtonClick);
            m_enterButton.enabled = false;

            // Runs synchronously between disabling and enabling the button, so the button is
            // enabled again before Awake returns.
            ReadSceneMapFromFile();

            m_enterButton.enabled = true;
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }

        private void ReadSceneMapFromFile()
        {
            TextAsset sceneMapText = Resources.Load("ScenesMap") as TextAsset;
            m_scenesMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(sceneMapText.text);
        }
    }
}

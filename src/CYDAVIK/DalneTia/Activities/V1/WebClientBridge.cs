/*
 * Keeps one lazily obtained bridge component that forwards named API requests to
 * WebServicesWrapper.instance. Instance calls Find, which reuses the cached component, else takes
 * the component of a scene GameObject named "WebClientBridge", else calls Create to build that
 * GameObject. Create also copies the start-activity endpoint name into
 * WebServicesWrapper.USER_START_ACTIVITY. OnDestroy clears the cache, so the next Instance access
 * finds or creates a fresh bridge. Both SendRequest overloads log their parameters as indented
 * JSON while m_isDebug is set.
 */
using Newtonsoft.Json;
using CYDAVIK.WebServices.V1;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.DalneTia.Activities.V1
{
    public class WebClientBridge : MonoBehaviour
    {
        /// <summary>
        /// Cached component shared by Instance, Find, Create and OnDestroy.
        /// </summary>
        private static WebClientBridge m_instance;
        // This tool class handles requests such as start/end activity etc.
        private bool m_isDebug = true;

        /// <summary>
        /// Used both to name a created container and to look one up in the scene.
        /// </summary>
        private static string CONTAINER_NAME = "WebClientBridge";
        /// <summary>
        /// Endpoint names that ActivityApiHandler passes as endPoint.
        /// </summary>
        public static readonly string USER_START_ACTIVITY = "user_start_activity";
        public static readonly string USER_END_ACTIVITY = "user_end_activity";
        public static readonly string USER_START_USER_ART_ACTIVITY = "user_start_user_art_activity";
        public static readonly string USER_CANCEL_ACTIVITY = "user_cancel_activity";
        public static readonly string ACTIVITY_GET_TYPE = "activity_get_type";

        public static WebClientBridge Instance
        {
            get
            {
                if (m_instance == null)
                {
                    // If instance is null, try finding, otherwise create
                    m_instance = Find();
                }

                return m_instance;
            }
        }

        public static WebClientBridge Create()
        {
            if (m_instance != null)
            {
                Debug.LogWarning("WebClientBridge already exists! Won't create another one!");
                return m_instance;
            }

            var container = new GameObject();
            container.name = CONTAINER_NAME;
            m_instance = container.AddComponent<WebClientBridge>();
            // Only set on creation; a bridge found already in the scene leaves
            // WebServicesWrapper.USER_START_ACTIVITY unchanged.
            WebServicesWrapper.USER_START_ACTIVITY = USER_START_ACTIVITY;

            return m_instance;
        }

        public static WebClientBridge Find()
        {
            if (m_instance != null)
            {
                return m_instance;
            }

            var container = GameObject.Find(CONTAINER_NAME);
            if (container != null)
            {
                // If a GameObject with that name exists but has no WebClientBridge, m_instance
                // stays null and Create is not tried.
                m_instance = container.GetComponent<WebClientBridge>();
            }
            else
            {
                m_instance = Create();
            }

            return m_instance;
        }

        public void SendRequest<T>(string endPoint, Dictionary<string, string> jsonParams, Action<T> onComplete) where T : WebServicesResponse
        {
            if (m_isDebug)
            {
                Debug.Log("Sending API request to: " + endPoint + " arguments: " + JsonConvert.SerializeObject(jsonParams, Formatting.Indented));
            }
            
            WebServicesWrapper.instance.ApiRequestWithEndpoint<T>(endPoint, jsonParams, onComplete);
        }
        
        /// <summary>
        /// fieldName, fileName and the bytes go on to WebServicesWrapper; the log shows only
        /// jsonParams.
        /// </summary>
        public void SendRequest<T>(string endPoint, string fieldName, string fileName, byte[] binaryContent, Dictionary<string, string> jsonParams, Action<T> onComplete) where T : WebServicesResponse
        {
            if (m_isDebug)
            {
                Debug.Log("Sending API request to: " + endPoint + " arguments: " + JsonConvert.SerializeObject(jsonParams, Formatting.Indented));
            }

            WebServicesWrapper.instance.ApiRequestWithEndpointAndBinaryData(endPoint, fieldName, fileName, binaryContent, jsonParams, onComplete);
        }

        public string GetDomainWithKey(string key)
        {
            return WebServicesWrapper.instance.GetDomainWithKey(key);
        }

        private void OnDestroy()
        {
            // Clearing the static reference lets Instance find or create a new bridge after this
            // one is gone.
            m_instance = null;
        }
    }
}

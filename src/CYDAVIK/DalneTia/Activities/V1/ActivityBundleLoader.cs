using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// Loads the asset bundles of an activity from StreamingAssets and keeps them by id while the
    /// activity's scene lasts.
    /// </summary>
    public class ActivityBundleLoader : MonoBehaviour
    {
        public enum DownloadStatus
        {
            DownloadSucceeded,
            DownloadFailed
        }

        private static ActivityBundleLoader m_instance;
        private readonly Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

        public static ActivityBundleLoader Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GameObject(typeof(ActivityBundleLoader).Name).AddComponent<ActivityBundleLoader>();
                }
                return m_instance;
            }
        }

        private void OnDestroy()
        {
            foreach (AssetBundle bundle in m_bundles.Values)
            {
                bundle.Unload(false);
            }
        }

        /// <summary>
        /// Loads each bundle not loaded yet; the status is a failure when any of them is missing.
        /// </summary>
        public void LoadBundles(List<BundleLoadRequest> requests, Action<DownloadStatus> onComplete)
        {
            DownloadStatus status = DownloadStatus.DownloadSucceeded;
            foreach (BundleLoadRequest request in requests)
            {
                if (m_bundles.ContainsKey(request.m_bundleId))
                {
                    continue;
                }
                AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, request.bundleName));
                if (bundle == null)
                {
                    Debug.LogError("ActivityBundleLoader: bundle " + request.bundleName + " failed to load");
                    status = DownloadStatus.DownloadFailed;
                    continue;
                }
                m_bundles[request.m_bundleId] = bundle;
            }
            onComplete(status);
        }

        /// <summary>
        /// An asset of a loaded bundle, or null.
        /// </summary>
        public T LoadAsset<T>(string bundleId, string assetName) where T : UnityEngine.Object
        {
            AssetBundle bundle;
            return m_bundles.TryGetValue(bundleId, out bundle) ? bundle.LoadAsset<T>(assetName) : null;
        }
    }
}

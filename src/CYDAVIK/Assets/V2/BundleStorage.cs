namespace CYDAVIK.Assets.V2
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Hands out instances of prefabs kept in asset bundles, the folders under StreamingAssets.
    /// Each bundle is loaded once and kept.
    /// </summary>
    public class BundleStorage : MonoSingleton<BundleStorage>
    {
        private readonly Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Instantiates the asset of the bundle at bundlePath, e.g. "LocalizedGraphics/en", and
        /// calls back with it. The asset is assetName, or the bundle's own name when that is null.
        /// A page loader whose main view is in Resources gets the prefab at bundlePath there instead.
        /// When the requester is a page loader, its additional content is added under the
        /// instance. A missing bundle or asset calls back with false and no object.
        /// </summary>
        public void GetInstantiatedGameObject(string bundlePath, Action<bool, GameObject, AssetBundleRequest> callback, string assetName, object requester)
        {
            AssetBundleRequest request = new AssetBundleRequest(bundlePath, assetName ?? Path.GetFileName(bundlePath));
            GameObject prefab;
            DynamicBasePageLoader dynamicLoader = requester as DynamicBasePageLoader;
            if (dynamicLoader != null && dynamicLoader.mainUIAssetSource == AssetSourceType.RESOURCES_ALWAYS_IN_BUILD)
            {
                prefab = Resources.Load<GameObject>(bundlePath);
            }
            else
            {
                AssetBundle bundle;
                if (!m_bundles.TryGetValue(bundlePath, out bundle) || bundle == null)
                {
                    bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundlePath));
                    m_bundles[bundlePath] = bundle;
                }
                prefab = bundle != null ? bundle.LoadAsset<GameObject>(request.assetName) : null;
            }
            if (prefab == null)
            {
                Debug.LogError("BundleStorage: no asset " + request.assetName + " in bundle " + bundlePath);
                callback(false, null, request);
                return;
            }
            GameObject instance = Instantiate(prefab);
            BasePageLoader loader = requester as BasePageLoader;
            if (loader != null)
            {
                loader.AddAdditionalContent(instance);
            }
            callback(true, instance, request);
        }
    }
}

/*
 * Loads the classroom-linked account page prefab through BundleStorage and, on success, sets up
 * the ClassroomLinkedHomepage controller on the instance; a failed load is only logged.
 */
using UnityEngine;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.ClassroomLinkedHomepage
{
    /// <summary>
    /// ClassroomLinkedPages/ClasroomPage loader
    /// </summary>
    public class ClassroomLinkedHomepageLoader : BasePageLoader
    {
        public static readonly string PREFAB_NAME = "Pages/ClassroomLinkedAccountUI";

        /// <summary>
        /// Unity's Start method
        /// </summary>
        private void Start()
        {
            // With no BundleStorage instance the request is skipped, and nothing is loaded or
            // logged.
            if (BundleStorage.instance != null)
            {
                BundleStorage.instance.GetInstantiatedGameObject(PREFAB_NAME, OnGetInstantiatedGameObject, null, this);
            }
        }

        /// <summary>
        /// Method called when the asset is loaded
        /// </summary>
        public void OnGetInstantiatedGameObject(bool isSuccess, GameObject obj, AssetBundleRequest info)
        {
            // A failed load and a null object take the same path: the bundle name, or "null" when
            // there is no request info, is logged and no controller is set.
            if (!isSuccess || obj == null)
            {
                Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
                return;
            }

            InitControllerOfType<ClassroomLinkedHomepage>(obj);
        }
    }
}

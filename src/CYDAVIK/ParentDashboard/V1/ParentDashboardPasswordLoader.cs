/*
 * Loads the tablet password prefab on tablets and the phone prefab on every other device type. In
 * the asset callback it hands the instance to InitControllerOfType and moves it under the
 * ParentDashboardPasswordContainer object when one exists. It then runs InitPasswordPage.
 */
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.V1.Settings;
using UnityEngine;

namespace CYDAVIK.ParentDashboard.V1
{
    public class ParentDashboardPasswordLoader : BasePageLoader
    {
        private readonly string PHONE_PREFAB_NAME = "Password_phone";
        private readonly string TABLET_PREFAB_NAME = "Password_tablet";
        private readonly string PARENT_OBJ_NAME = "ParentDashboardPasswordContainer";

        private void Start()
        {
            string prefabName = string.Empty;
            if (QualityManager.GetDeviceType() == HandheldType.TABLET)
            {
                prefabName = TABLET_PREFAB_NAME;
            }
            else
            {
                prefabName = PHONE_PREFAB_NAME;
            }
            BundleStorage.instance.GetInstantiatedGameObject(prefabName, OnGetInstantiatedGameObject, null, this);
        }


        /// <summary>
        /// A failed load or null object only logs and returns, so no password page is set up.
        /// </summary>
        private void OnGetInstantiatedGameObject(bool isSuccess, GameObject obj, AssetBundleRequest info)
        {
            if (!isSuccess || obj == null)
            {
                Debug.LogError("Can not load object " + (info == null ? "null" : info.bundleName) + "in class " + name);
                return;
            }

            InitControllerOfType<ParentDashboardPassword>(obj);
            GameObject controllerObj = GameObject.Find(PARENT_OBJ_NAME);
            if (controllerObj != null)
            {
                obj.transform.SetParent(controllerObj.transform);
            }

            // Runs last, after reparenting, and expects the instantiated object to carry a
            // ParentDashboardPassword component.
            obj.GetComponent<ParentDashboardPassword>().InitPasswordPage();
        }
    }
}

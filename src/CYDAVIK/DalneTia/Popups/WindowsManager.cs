namespace CYDAVIK.DalneTia.Popups
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using CYDAVIK.Core.V1;
    using CYDAVIK.Core.V1.UI;

    /// <summary>
    /// Opens the app's popup windows from their prefabs under Resources/Popups, over the UI layer.
    /// </summary>
    public class WindowsManager : MonoSingleton<WindowsManager>
    {
        public const string WINDOW_PREFAB_PATH = "Popups/ELAWindow";

        public void OpenAssessmentNotAvailable(Action<string> callback)
        {
            OpenWindow(WINDOW_PREFAB_PATH).InitAndShowWidow("Assessments", "Assessments are not available on this device.", string.Empty, callback, new List<string> { "OK" }, null);
        }

        private ELAWindow OpenWindow(string prefabPath)
        {
            UILayer uiLayer = UILayer.Find();
            GameObject window = (GameObject)Instantiate(Resources.Load(prefabPath), uiLayer != null ? uiLayer.transform : null, false);
            return window.GetComponent<ELAWindow>();
        }
    }
}

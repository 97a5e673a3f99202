namespace CYDAVIK.DalneTia.Popups
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using CYDAVIK.Core.Synapse.V1;
    using CYDAVIK.Core.V1;
    using CYDAVIK.Core.V1.UI;

    /// <summary>
    /// Opens the app's popup windows from their prefabs under Resources/Popups, over the UI layer.
    /// </summary>
    public class WindowsManager : MonoSingleton<WindowsManager>
    {
        public const string WINDOW_PREFAB_PATH = "Popups/ELAWindow";
        public const string EXTEND_TIME_PREFAB_PATH = "Popups/UserTimeLimitExtendTimePopup";
        public const string DISABLE_TIME_LIMIT_PREFAB_PATH = "Popups/UserTimeLimitDisableTimeLimitConfirmationPopup";

        public void OpenAssessmentNotAvailable(Action<string> callback)
        {
            OpenWindow(WINDOW_PREFAB_PATH).InitAndShowWidow("Assessments", "Assessments are not available on this device.", string.Empty, callback, new List<string> { "OK" }, null);
        }

        /// <summary>
        /// Opens the window where the parent extends today's time limit.
        /// </summary>
        public void OpenUserTimeLimitExtendTimePopup()
        {
            OpenWindow(EXTEND_TIME_PREFAB_PATH).InitAndShowWidow("Extend Time Limit", "Add time to today's limit.", string.Empty, null, new List<string> { "OK" }, null);
        }

        /// <summary>
        /// Opens the confirmation for turning the time limit off, telling it which window asked.
        /// </summary>
        public void OpenDisableTimeLimitConfirmationPopup(Type caller)
        {
            ELAWindow window = OpenWindow(DISABLE_TIME_LIMIT_PREFAB_PATH);
            ((UserTimeLimitDisableTimeLimitConfirmationPopup)window).callerType = caller;
            window.InitAndShowWidow("Turn Off Time Limit", "Turn off the daily time limit?", string.Empty, null, new List<string> { "OK" }, null);
        }

        /// <summary>
        /// Opens the window over the UI layer and tells the app with WindowRegisteredOpenSC.
        /// </summary>
        private ELAWindow OpenWindow(string prefabPath)
        {
            UILayer uiLayer = UILayer.Find();
            GameObject window = (GameObject)Instantiate(Resources.Load(prefabPath), uiLayer != null ? uiLayer.transform : null, false);
            ELAWindow elaWindow = window.GetComponent<ELAWindow>();
            Transmitter.instance.Send(new WindowRegisteredOpenSC(elaWindow));
            return elaWindow;
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.UI;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// Opens the app's popup windows from their prefabs under Resources/Popups, over the UI layer.
    /// </summary>
    public class WindowsManager : MonoSingleton<WindowsManager>
    {
        public const string WINDOW_PREFAB_PATH = "Popups/ELAWindow";
        public const string EXTEND_TIME_PREFAB_PATH = "Popups/UserTimeLimitExtendTimePopup";
        public const string DISABLE_TIME_LIMIT_PREFAB_PATH = "Popups/UserTimeLimitDisableTimeLimitConfirmationPopup";
        public const string AGE_GATE_PREFAB_PATH = "Popups/AgeGate";

        private readonly List<ELAWindow> m_openWindows = new List<ELAWindow>();

        /// <summary>
        /// Whether a window this manager opened is still open.
        /// </summary>
        public bool IsThereAnyPopupOpen
        {
            get { return m_openWindows.Count > 0; }
        }

        /// <summary>
        /// Opens the level selection window.
        /// </summary>
        public void OpenLevelSelection()
        {
            OpenWindow(WINDOW_PREFAB_PATH).InitAndShowWidow("Level Selection", "Choose the level to learn at.", string.Empty, null, new List<string> { "OK" }, null);
        }

        /// <summary>
        /// Opens the grown-ups' gate: a sum with three answers. The right answer closes the gate and
        /// calls onPassed; a wrong one only closes it.
        /// </summary>
        public void OpenAgeGate(Action onPassed)
        {
            int a = UnityEngine.Random.Range(2, 10);
            int b = UnityEngine.Random.Range(2, 10);
            string answer = (a + b).ToString();
            // The sum and its two neighbours, turned by a random step.
            int step = UnityEngine.Random.Range(0, 3);
            List<string> answers = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                answers.Add((a + b - 1 + (i + step) % 3).ToString());
            }
            OpenWindow(AGE_GATE_PREFAB_PATH).InitAndShowWidow("Ask a grown-up", "What is " + a + " + " + b + "?", string.Empty, buttonName =>
            {
                // The gate's buttons are Answer0 to Answer2, in the order of the answers.
                if (buttonName == "Answer" + answers.IndexOf(answer))
                {
                    onPassed();
                }
            }, answers, null);
        }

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
        /// Opens the window over the UI layer and tells the app with PopupInstantiatedSC and
        /// WindowRegisteredOpenSC.
        /// </summary>
        private ELAWindow OpenWindow(string prefabPath)
        {
            UILayer uiLayer = UILayer.Find();
            GameObject window = (GameObject)Instantiate(Resources.Load(prefabPath), uiLayer != null ? uiLayer.transform : null, false);
            ELAWindow elaWindow = window.GetComponent<ELAWindow>();
            m_openWindows.Add(elaWindow);
            Transmitter.instance.Send(new PopupInstantiatedSC());
            Transmitter.instance.Send(new WindowRegisteredOpenSC(elaWindow));
            return elaWindow;
        }

        /// <summary>
        /// A window is gone; when it was the last one open, the app hears AllPopupsDestroyedSC.
        /// </summary>
        internal void OnWindowDestroyed(ELAWindow window)
        {
            if (m_openWindows.Remove(window) && m_openWindows.Count == 0)
            {
                Transmitter.instance.Send(new AllPopupsDestroyedSC());
            }
        }
    }
}

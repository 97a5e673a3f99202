/*
 * Decides whether a requested scene may be loaded. Check first applies a password gate: a scene or
 * html5 path in the protected list can be entered from outside that list only when the load
 * command carries a one-time validated parameter; otherwise a password request is sent and the
 * load is refused. It then runs any per-scene check registered in a shared static table, such as
 * the assessment check that turns phones away with a popup. HandleSC answers each CheckSceneSC
 * with a SceneVerifiedSC holding the result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.DalneTia.Popups;
using System.Collections;


namespace CYDAVIK.DalneTia.Scenes
{
    public class ELASceneChecker : SceneChecker
    {
        /// <summary>
        /// Parameter key that marks a load command as already password-checked; MayEnterScene
        /// removes it once used.
        /// </summary>
        public const string PASSWORD_VALIDATED_KEY = "AUTH_PASSWORD_MODAL";
        /// <summary>
        /// Holds both scene names and html5 paths, compared after CleanURL has cut off any
        /// extension and query.
        /// </summary>
        private readonly string[] SCENES_REQUIRES_PASSWORD =
        {
            "ParentHomepage",                       "ProgressTracker", "/html5/parents/progress_tracking",
            "Childsettings",                        "/html5/parents/child_settings",
            "MyAccount",                            "/html5/parents/myaccount",
            "CustomerSupport",                      "/html5/customer_support",
            "Community",                            "/html5/abc/share",
            "/html5/popups/assessment_purchase",
            "CurriculumOverview",                   "/html5/parents/curriculum_overview",
            "HowToVideos",                          "/html5/parents/howtovideos",
            "Settings",                             "/html5/popups/settings_popup"
        };

        /// <summary>
        /// Last scene entered; it starts outside the protected list, so the first protected scene
        /// entered needs a password.
        /// </summary>
        private string m_previousScene = "temp";

        public static ReadOnlyCollection<string> ParentSectionSceneNames;
        static ELASceneChecker()
        {
            //This populates the list of scenes where we need the Parent Dash's background.
            //We populate it here and turn it into a read-only collection in order to
            //1. Ensure it never gets populated twice and
            //2. Inhibit edits after compile once complete.
            var sceneNames = new List<string>();
            sceneNames.Add("ParentDashHome");
            sceneNames.Add("ParentMyAccount");
            sceneNames.Add("ParentSettings");
            sceneNames.Add("ParentCustomerSupport");
            sceneNames.Add("ParentCurriculumLanding");
            sceneNames.Add("ParentCurriculumLevels");
            sceneNames.Add("ParentLearningPathLanding");
            sceneNames.Add("ParentLearningPathLevels");
            sceneNames.Add("ParentTimeLimitPage");
            sceneNames.Add("ParentSelectChildPage");
            sceneNames.Add("ParentFAQs");
            ParentSectionSceneNames = sceneNames.AsReadOnly();
        }

        public static ELASceneChecker instance { get; private set; }

        /// <summary>
        /// Static, so checks added through AddChecker are shared by every instance; keys are
        /// matched against the raw scene name from the command.
        /// </summary>
        protected static Dictionary<string, System.Func<bool>> m_check = new Dictionary<string, System.Func<bool>>()
        {
			//Add Special Scene Checks here
            { "AssessmentsMain", AssessmentCheck},
        };

        public static bool IsInParentSection() {
            foreach (var name in ParentSectionSceneNames) {
                if(SceneManager.GetActiveScene().name == name) {
                    return true;
                }
            }

            return false;
        }

        public static bool IsSceneAParentSectionScene(string sceneName) {
            foreach (var name in ParentSectionSceneNames){
                if(sceneName == name) {
                    return true;
                }
            }

            return false;
        }

        protected override void Awake()
        {
            base.Awake();
            // AssessmentCheck and HandleSC use this static instance; the last instance to wake
            // replaces any earlier one.
            instance = this;
        }

        public static void AddChecker(string key, System.Func<bool> checker)
        {
            if(string.IsNullOrEmpty(key) || checker == null){
                UnityEngine.Debug.LogWarning("Adding invalid Checker to ELASceneChecker: " + key );
                return;
            }
            // Dictionary.Add throws if a checker is already registered for this key.
            m_check.Add(key, checker);
        }


        public override bool Check(LoadSceneSC parameters)
        {
            if (!MayEnterScene(parameters))
            {
                print("CANT ENTER SCENE!");
                LoadingIndicatorHandler.instance.ShowProgressIndicator(false, null);
                return false;
            }

            // Reached only after the password gate passed; scenes without a registered check are
            // allowed.
            if (m_check.ContainsKey(parameters.m_scene))
            {
                return m_check[parameters.m_scene].Invoke();
            } else
			{
				return true;
			}
        }

        private static bool AssessmentCheck()
        {
            print("Assessment check");
            // On phones the load is refused now and the popup is opened later from a coroutine on
            // the instance.
            if (QualityManager.GetDeviceType() == HandheldType.PHONE)
            {
                instance.StartCoroutine(instance.FailedAssessmentCheck());
                return false;
            }
            return true;
        }

        protected IEnumerator FailedAssessmentCheck()
        {
            print("Assessment check fail");
            // Waiting two frames lets the current check finish and its rejection be sent before
            // the popup opens.
            yield return null;
            yield return null;
            WindowsManager.instance.OpenAssessmentNotAvailable(LoadParentHomepage);
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false, null);
        }

        /// <summary>
        /// Popup callback; the button name is ignored. It reloads the assessments scene when the
        /// user's go-to location is the assessment center path, otherwise it loads the parent
        /// homepage and sends the shell panel change.
        /// </summary>
        private void LoadParentHomepage(string buttonName)
        {
            var command = new LoadSceneSC();
            print("go to location: " + UserDataManager.instance.GetUserGoToLocation());
            if (UserDataManager.instance.GetUserGoToLocation() != "/html5/parents/assessment_center")
            {
                command.m_scene = "ParentHomepage";
                Transmitter.instance.Send(new ChangeShellPanelSC(true));
            }
            else
            {
                command.m_scene = "AssessmentsMain";
            }

            Transmitter.instance.Send(command);
        }

        protected override bool MayEnterScene(LoadSceneSC command)
        {
            string str = CleanURL(command.m_scene);

            if (!string.IsNullOrEmpty(str))
            {
                if (SCENES_REQUIRES_PASSWORD.Contains(str) && !SCENES_REQUIRES_PASSWORD.Contains(m_previousScene))
                { // If it's a password needed scene and our last scene isn't, we check/strip the password
                    // A command without a parameter dictionary counts as unvalidated.
                    var hasPasswordValidation = command.m_parameters != null && command.m_parameters.ContainsKey(PASSWORD_VALIDATED_KEY);
                    if (!hasPasswordValidation)
                    {
                        Transmitter.instance.Send(new LoadSceneRequiresPasswordSC(command));
                        return false;
                    }
                    else
                    {
                        // Removing the key makes the validation one-shot, so reusing this command
                        // later triggers the check again.
                        command.m_parameters.Remove(PASSWORD_VALIDATED_KEY);
                    }
                }
                // Set only for a non-empty name that passed the gate, and before any per-scene
                // check, so a scene later refused by m_check still counts as the previous scene.
                m_previousScene = str;
            }
            return true;
        }


        public override void HandleSC(CheckSceneSC sc)
        {
            // Uses the static instance rather than this object.
            if (instance.Check(sc.command))
            {
                Transmitter.instance.Send(new SceneVerifiedSC(sc.command, true));
            }
            else
            {
                Transmitter.instance.Send(new SceneVerifiedSC(sc.command, false));
            }
        }


        /// <summary>
        /// "/html5/parents/myaccount.html?x=1" is cut at the dot to "/html5/parents/myaccount";
        /// "Settings?tab=2" is cut at the question mark to "Settings".
        /// </summary>
        private string CleanURL(string str)
        {
            str = StripUntil(str, '.');
            str = StripUntil(str, '?');
            return str;
        }

        private string StripUntil(string str, char c)
        {
            int idx = str.IndexOf(c);
            // A missing character (-1) or one at index 0 leaves the string as it is, so a
            // non-empty string never becomes empty.
            if (idx < 1)
            {
                return str;
            }
            return str.Substring(0, idx);
        }

        private void OnDestroy()
        {
            instance = null;
        }
    }
}

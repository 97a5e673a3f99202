using System.Collections;
using System.Collections.Generic;
using CYDAVIK.DalneTia.Client.Endpoints;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Analytics.V1;

namespace CYDAVIK.ParentDashboard.V1
{
    /// <summary>
    /// Picks the phone or tablet prefab. It shows the localized first-time intro when BuildParent
    /// asks for it, otherwise the dashboard home.
    /// </summary>
    public class ParentDashboardHomeLoader : BasePageLoader
    {
        #region Fields
        private string m_prefabIntroName;
        /// <summary>
        /// If the intro is displayed, it will be its own GameObject and does
        /// not need to support multiple languages via different prefabs.
        /// </summary>
        private GameObject m_introInstance;
        private LocalizedGraphicsReferencer lgr;
        private ParentIntroduction parentIntro;

        private readonly string INTRO_PREFAB_NAME_PREFIX = "ParentsIntroduction_";
        private readonly string LOCALIZED_GRAPHICS_NAME = "LocalizedGraphics";
        private readonly string PATH_DELIMITER = "/";
        private readonly string LOCALIZED_GRAPHICS_INTRO_PREFAB_NAME = "ParentIntroduction";
        private readonly string PREFAB_NAME_PREFIX = "ParentsHome_";
        private readonly string PREFAB_NAME_SUFFIX_PHONE = "phone";
        private readonly string PREFAB_NAME_SUFFIX_TABLET = "tablet";
        
        //This endpoint is used to tell server that the parent has seen the intro, in case they somehow
        //get out of the intro screen without clicking through/opting out.
        private readonly string PARENT_ANNOUNCEMENT_API_PARAM = "parent_announcement";

        private readonly string ADDITIONAL_CONTENT_NAME = "ParentDashboardHome/ParentDashboardHomeAdditionalContent";
        #endregion Fields

        #region ScriptSetup
        public static ParentDashboardHomeLoader instance { get; private set; }

        #region UnityLifecycle
        protected override void Awake()
        {
            // The static instance is set before base.Awake, so other code can call Init or
            // SaveSeenIntro through it. A later instance replaces it.
            instance = this;
            base.Awake();
        }        

        private IEnumerator Start()
        {
            //Coroutine waits until the previous page is hidden before setting orientation
            if (QualityManager.GetDeviceType() == HandheldType.PHONE)
            {
                // The orientation is set before Init, so the prefab picked by device type loads
                // under the matching orientation. Any other device type goes on with no
                // orientation change.
                yield return StartCoroutine(OrientationManager.Instance.SetOrientationToPortraitOnly());
            }
            else if (QualityManager.GetDeviceType() == HandheldType.TABLET)
            {
                yield return StartCoroutine(OrientationManager.Instance.SetOrientationToLandscapeOnly());
            }
            Init();
        }        
        #endregion UnityLifecycle

        /////////////////////////////
        //Instantiating

        /// <summary>
        /// This method is public so that the parent intro can display correctly, if there are no announcements
        /// to display, or could not display announcements.
        /// </summary>
        public void Init(bool skipIntro = false)
        {
            // skipIntro skips the BuildParent call entirely and goes straight to the dashboard.
            if (!skipIntro)
            {
                Homepage.BuildParent(OnBuildParentSuccess, OnBuildParentError, true);
            }
            else
            {
                FinishInit(false);
            }
        }

        private void OnBuildParentSuccess(CYDAVIK.DalneTia.Models.Homepage.BuildParent payload)
        {
            FinishInit(payload.showDashboardIntro);
        }

        private void OnBuildParentError(IEndpointError error)
        {
            // A failed request falls back to the dashboard without the intro, so the page still
            // loads.
            Debug.LogError("ParentDashboardHomeLoader encountered an error when trying to call BuildParent: " + error.ToString());
            FinishInit(false);
        }

        private void FinishInit(bool showIntro)
        {
            // Both prefab names are fixed before either branch runs, because the intro path needs
            // m_prefabIntroName in a later callback.
            m_additionalContentJson = ADDITIONAL_CONTENT_NAME;
            string languageToggledPrefabName;

            if (QualityManager.GetDeviceType() == HandheldType.PHONE)
            {
                m_prefabIntroName = INTRO_PREFAB_NAME_PREFIX + PREFAB_NAME_SUFFIX_PHONE;
                languageToggledPrefabName = PREFAB_NAME_PREFIX + PREFAB_NAME_SUFFIX_PHONE;
            }
            else
            {
                m_prefabIntroName = INTRO_PREFAB_NAME_PREFIX + PREFAB_NAME_SUFFIX_TABLET;
                languageToggledPrefabName = PREFAB_NAME_PREFIX + PREFAB_NAME_SUFFIX_TABLET;
            }

            Transmitter.instance.Send(new ChangeShellPanelSC(false));

            if (showIntro)
            {
                //Do not load Additional Content for the intro when we load it later since it conflicts with Intro UI
                m_additionalContentJson = string.Empty;

                // The language-to-string lookup throws if the current parent-dashboard language
                // has no entry.
                string l_isocode = LanguageToString.languageToString[TranslationManager.instance.currentLanguage_parent_dashboard];
                // Example: an ISO code "en" gives the asset path "LocalizedGraphics/en".
                string assetPath = LOCALIZED_GRAPHICS_NAME + PATH_DELIMITER + l_isocode;
                BundleStorage.instance.GetInstantiatedGameObject(assetPath, OnGetLocalizedIntroGraphics, LOCALIZED_GRAPHICS_INTRO_PREFAB_NAME, this);
            }
            else
            {
                // Coming back from the intro with Init(true) destroys the intro and its graphics
                // holder first, so they do not stay over the dashboard.
                if (m_introInstance != null)
                {
                    GameObject.Destroy(m_introInstance);
                    // lgr is expected to be set whenever m_introInstance is; if it is null this
                    // line throws.
                    GameObject.Destroy(lgr.gameObject);
                    lgr = null;
                    parentIntro = null;
                }
                // Set again because the intro branch may have cleared it on an earlier call.
                m_additionalContentJson = ADDITIONAL_CONTENT_NAME;
                BundleStorage.instance.GetInstantiatedGameObject(languageToggledPrefabName, OnGetInstantiatedGameObject, null, this);
            }
        }

        /// <summary>
        /// This method is public because the intro popup can still be skipped and the parent will go to the dashboard,
        /// in which case this endpoint needs to be called.
        /// </summary>
        public void SaveSeenIntro()
        {
            DalneTia.Client.Endpoints.Popup.Respond(PARENT_ANNOUNCEMENT_API_PARAM, null, null, false, null);
        }

        private void OnGetLocalizedIntroGraphics(bool isSuccess, GameObject obj, AssetBundleRequest info)
        {
            if (!isSuccess || obj == null)
            {
                Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
                return;
            }

            // The component is added when the bundle object lacks it, so lgr is never null when
            // the intro prefab is requested next.
            if ((lgr = obj.GetComponent<LocalizedGraphicsReferencer>()) == null)
            {
                lgr = obj.AddComponent<LocalizedGraphicsReferencer>();
            }

            // The intro is loaded only after its graphics exist, because ParentIntroduction.Init
            // needs lgr.
            BundleStorage.instance.GetInstantiatedGameObject(m_prefabIntroName, OnGetParentsIntro, null, this);
        }

        private void OnGetParentsIntro(bool isSuccess, GameObject obj, AssetBundleRequest info)
        {
            if (!isSuccess || obj == null)
            {
                Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
                return;
            }

            this.m_introInstance = obj;
            if ((parentIntro = obj.GetComponent<ParentIntroduction>()) == null)
            {
                parentIntro = obj.AddComponent<ParentIntroduction>();
            }
            parentIntro.Init(lgr);
        }

        public void OnGetInstantiatedGameObject(bool isSuccess, GameObject obj, AssetBundleRequest info)
        {
            if (!isSuccess || obj == null)
            {
                Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
                return;
            }
            InitControllerOfType<ParentDashboardHome>(obj);
        }
        #endregion ScriptSetup
    }
}

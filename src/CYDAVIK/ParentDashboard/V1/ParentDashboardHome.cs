/*
 * Drives the parent dashboard home page. Start maps child GameObject names to tap handlers, looks
 * up the language toggle icons and applies the current dashboard language. It then hides the
 * loading indicator and sizes the center scroll content before handing over to base.Start.
 * SetupPointerEventHandler wires each tap handler by the child's name, and the handlers open
 * web-view popups, load scenes through the Transmitter, or open external URLs. The language toggle
 * logs an analytics click and runs a coroutine that flips TranslationManager's dashboard language,
 * then swaps which toggle icon is shown. OnReceivedData stores this page's audio asset map from
 * the GetAssets response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Analytics.V1;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Pages.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.AppData;

namespace CYDAVIK.ParentDashboard.V1
{
    public class ParentDashboardHome : BasePageWithParameters
    {
        /// <summary>
        /// Key into the GetAssets payload's asset map; it also appears in the error log when the
        /// payload is missing.
        /// </summary>
        private const string ASSETS_KEY = "ParentsHome";
        /// <summary>
        /// Colors passed as the second argument of ParentWebviewPopupLoader.Load; the privacy
        /// policy and terms popups both use PARENT_DASH_COLOR.
        /// </summary>
        private const string PROGRESS_TRACKER_COLOR = "fab000";
        private const string TUTORIQ_COLOR = "00a7fe";
        private const string PARENT_DASH_COLOR = "4d99e0";

        /// <summary>
        /// Resolved relative to this page's transform with FindChild, so this path and the toggle
        /// icon paths below depend on the prefab's exact hierarchy and names.
        /// </summary>
        private const string CONTENT_RESIZE_PATH = "Content/UIPanel/CenterPanel/GridPanelScrollView/Viewport/ButtonWithParameters";

        /// <summary>
        /// Two icons inside the same toggle button; SetTranslationToggle keeps one active at a
        /// time, and that one becomes the button's target graphic.
        /// </summary>
        private const string CHINESE_TOGGLE_ICON_PATH = "Content/UIPanel/ButtonWithParameters/LanguageToggle/Container/Button/ImageBG_CN";
        private const string ENGLISH_TOGGLE_ICON_PATH = "Content/UIPanel/ButtonWithParameters/LanguageToggle/Container/Button/ImageBG_EN";

        private const string URL_WEIBO = "http://www.weibo.com/exampleaccount";
        private const string URL_YOUKU = "http://i.youku.com/i/EXAMPLECHANNEL";

        private const string LCHO_ACCOUNT_TYPE = "ACCOUNT_TYPE_LIBRARY_HOME_CHECKOUT";

        private Image chineseToggleIcon;
        private Image englishToggleIcon;

        private ContentWindowResize m_contentResize;
        [SerializeField]
        private Button languageToggle;

        /// <summary>
        /// Keys must equal child GameObject names exactly, since SetupPointerEventHandler looks
        /// children up here by name.
        /// </summary>
        private Dictionary<string, Action> m_childActions;
        /// <summary>
        /// Starts as an empty dictionary, so it stays non-null when the GetAssets payload is
        /// missing.
        /// </summary>
        private Dictionary<string, string> m_audioAssets = new Dictionary<string, string>();

        ////////////////////////////
        //Setup

        protected override void OnReceivedData(CYDAVIKWebServicesResponse<GetAssetsPayload> data)
        {
            // With no payload, m_audioAssets keeps its earlier value and PreloadAudioButtons still
            // runs, which also hides the loading indicator.
            if (data.m_payload != null)
            {
                GetAssetsPayload assetsPayload = data.m_payload;
                m_audioAssets = assetsPayload.m_assets[ASSETS_KEY];
            }
            else
            {
                Debug.LogError("Could not download assets list from GetAssets, using key: " + ASSETS_KEY);
            }

            PreloadAudioButtons();
        }

        protected override void Start()
        {
            // Built before base.Start() so the map exists for any SetupPointerEventHandler call
            // that follows; TryGetValue on a null dictionary would throw.
            m_childActions = new Dictionary<string, Action>
            {
                { "BackButton", OnBackPressed },
                { "LanguageToggle", ToggleLanguage },
                { "ProgressTracker", OnProgressTracker },
                { "TutorIQ", OnTutorIQ },
                { "WeChat", OnWeChat },
                { "Weibo", OnWeibo },
                { "Videos", OnVideos },
                { "TermsAndConditions", OnTermsAndConditions },
                { "PrivacyPolicy", OnPrivacyPolicy },
                { "Settings", OnSettings }
            };

            GenerateGameObjectReferences();

            // Must follow GenerateGameObjectReferences, because SetTranslationToggle activates the
            // icons that method looks up.
            InitializeTranslation();

            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

            // Size and scroll view for Parent Dashboard Home.
            var centerContent = transform.FindChild(CONTENT_RESIZE_PATH);
            // The resize step is optional: a missing child or component skips the height
            // calculation without an error.
            if (centerContent != null)
            {
                m_contentResize = centerContent.GetComponent<ContentWindowResize>();
                if (m_contentResize != null)
                {
                    m_contentResize.CalculateHeight();
                }
            }

            base.Start();
        }

        /// <summary>
        /// Lookup failures only log and leave the icon fields null; languageToggle comes from the
        /// inspector through SerializeField and is only checked here.
        /// </summary>
        private void GenerateGameObjectReferences()
        {
            Transform chineseToggleIconTransform;
            if ((chineseToggleIconTransform = transform.FindChild(CHINESE_TOGGLE_ICON_PATH)) != null)
            {
                chineseToggleIcon = chineseToggleIconTransform.gameObject.GetComponent<Image>();

                if (chineseToggleIcon == null)
                {
                    Debug.LogError("chineseToggleIcon is NULL!");
                }
            }
            else
            {
                Debug.LogError("Could not locate Chinese toggle icon using path: " + CHINESE_TOGGLE_ICON_PATH);
            }

            Transform englishToggleIconTransform;
            if ((englishToggleIconTransform = transform.FindChild(ENGLISH_TOGGLE_ICON_PATH)) != null)
            {
                englishToggleIcon = englishToggleIconTransform.gameObject.GetComponent<Image>();

                if (englishToggleIcon == null)
                {
                    Debug.LogError("englishToggleIcon is NULL!");
                }
            }
            else
            {
                Debug.LogError("Could not locate English toggle icon using path: " + ENGLISH_TOGGLE_ICON_PATH);
            }

            if(languageToggle == null)
            {
                Debug.LogError("languageToggle Button is not hooked up!");
            }
        }

        ///////////////////////////////
        //Translation

        private void InitializeTranslation()
        {
            TranslationManager.instance.SetTranslationToCurrentLanguage_parent_dashboard();
            SetTranslationToggle(TranslationManager.instance.currentLanguage_parent_dashboard);
        }

        /// <summary>
        /// Shows the icon of the language the toggle would switch to. Under zh_CN the English icon
        /// is active and becomes the target graphic, and under en_US the Chinese one does. Any
        /// other language logs an error and leaves both icons as they were.
        /// </summary>
        private void SetTranslationToggle(Language language)
        {
            if (language == Language.zh_CN)
            {
                SetEnglishIcon(true);
                SetChineseIcon(false);
            }
            else if (language == Language.en_US)
            {
                SetEnglishIcon(false);
                SetChineseIcon(true);
            }
            else
            {
                Debug.LogError("Encountered unsupported language: " + language.ToString());
            }
        }

        /// <summary>
        /// Needs englishToggleIcon to be set, and languageToggle too when enabling; disabling only
        /// hides the icon and leaves targetGraphic unchanged.
        /// </summary>
        private void SetEnglishIcon(bool enabled)
        {
            englishToggleIcon.gameObject.SetActive(enabled);
            if (enabled)
            {
                languageToggle.targetGraphic = englishToggleIcon;
            }
        }

        /// <summary>
        /// Same behavior as SetEnglishIcon for the Chinese icon, with the same preconditions.
        /// </summary>
        private void SetChineseIcon(bool enabled)
        {
            chineseToggleIcon.gameObject.SetActive(enabled);
            if (enabled)
            {
                languageToggle.targetGraphic = chineseToggleIcon;
            }
        }

        //////////////////////////////////
        //Services

        private void OnProgressTracker()
        {
            ParentWebviewPopupLoader.instance.Load(ParentWebviewPopupLoader.ParentWebviewPopups.PROGRESS_TRACKER, PROGRESS_TRACKER_COLOR, true);
        }

        private void OnPrivacyPolicy()
        {
            ParentWebviewPopupLoader.instance.Load(ParentWebviewPopupLoader.ParentWebviewPopups.PRIVACY_POLICY, PARENT_DASH_COLOR, true);
        }

        private void OnSettings()
        {   
            // Missing user data or child info falls through to ParentSettings. Otherwise, two
            // children open ParentSelectChildPage in any market. One child opens it outside CN but
            // goes to ParentSettings in CN, and zero children go to ParentSettings everywhere.
            if (UserDataManager.instance.MasterUserData != null && UserDataManager.instance.MasterUserData.GetChildrenInfoData != null)
            {
                //Outside CN, display select child page when there is at least one child. Otherwise only when there are multiple children
                if (UserDataManager.instance.MasterUserData.GetChildrenInfoData.children.Count > 1
                    || (AppData.Market != MarketInfo.CN && UserDataManager.instance.MasterUserData.GetChildrenInfoData.children.Count >= 1))
                {
                    Transmitter.instance.Send(new LoadSceneSC("ParentSelectChildPage"));
                }
                else
                {
                    Transmitter.instance.Send(new LoadSceneSC("ParentSettings"));
                }
            }
            else
            {
                Transmitter.instance.Send(new LoadSceneSC("ParentSettings"));
            }
        }

        private void OnTermsAndConditions()
        {
            ParentWebviewPopupLoader.instance.Load(ParentWebviewPopupLoader.ParentWebviewPopups.TERMS_AND_CONDITIONS, PARENT_DASH_COLOR, true);
        }

        private void OnTutorIQ()
        {
            ParentWebviewPopupLoader.instance.Load(ParentWebviewPopupLoader.ParentWebviewPopups.TUTOR_IQ, TUTORIQ_COLOR, true);
        }


        ////////////////////////////////////////////
        //Connect

        private void OnWeChat()
        {
            WeChatPage.instance.Show();
        }

        private void OnWeibo()
        {
            Application.OpenURL(URL_WEIBO);
        }

        private void OnVideos()
        {
            Application.OpenURL(URL_YOUKU);
        }

        private void OnBackPressed()
        {
            Transmitter.instance.Send(new LoadSceneSC("StudentHomepageMain"));
            SceneLoader.instance.ClearActionStack();
        }

        //////////////////
        //Subscribing to child events

        protected override void SetupPointerEventHandler(GameObject child, PointerEventHandler pointerEventHandler)
        {
            Action childAction;
            // Children whose names are not keys in m_childActions get no tap handler; += adds to
            // any handlers already attached to the event.
            if (m_childActions.TryGetValue(child.name, out childAction))
            {
                pointerEventHandler.OnTapAction += childAction;
            }
        }

        //////////////////////
        //Audio

        private void PreloadAudioButtons()
        {
            // Hides the loading indicator before the null check, so it is cleared even when no
            // audio assets are available.
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

            if (m_audioAssets == null)
            {
                Debug.LogError("Couldn't load audio assets for My Tickets. No audio will play");
                return;
            }

        }

        ////////////////////////////
        //Language Toggle

        public void ToggleLanguage()
        {
            // The event records SelectedParentLangauge before the coroutine changes the language,
            // and reading it needs MasterUserData to be non-null.
            AnalyticsReceiver.instance.LogClickEvent("native parents:native language toggle:" + UserDataManager.instance.MasterUserData.SelectedParentLangauge);
            StartCoroutine(DoToggleLanguage());
        }

        /// <summary>
        /// Each yield return null waits one frame. The first lets the progress indicator appear
        /// before the language switch runs, and the second gives a frame after it before the icons
        /// update and the indicator hides.
        /// </summary>
        private IEnumerator DoToggleLanguage()
        {
            LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
            yield return null;
            TranslationManager.instance.ToggleLanguage_parent_dashboard();
            yield return null;
            SetTranslationToggle(TranslationManager.instance.currentLanguage_parent_dashboard);
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }
    }
}

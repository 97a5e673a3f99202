/*
 * Gates the parent dashboard behind a password and prompts again after 10 minutes without
 * activity. InitPasswordPage finds its child controls by name, wires the buttons and starts
 * hidden; Show and Hide toggle the canvas components and content camera and notify
 * UnityWebviewController. Activity time lives in the static m_lastFocusTime, refreshed by touches,
 * focus loss, pause and a valid password. A once-a-second coroutine and the focus and resume
 * callbacks compare it with the idle limit and call Show. Continue sends the typed text to
 * MasterUserData.ValidatePassword, and a valid answer hides the page and sets the static
 * m_isUserLoggedAndActive flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Analytics.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Pages.V1;
using CYDAVIK.UI.V1;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.DalneTia.Webview;

namespace CYDAVIK.ParentDashboard.V1
{
    public class ParentDashboardPassword : BasePage
    {
        #region FinalVariables

        private readonly string STUDENT_HOMEPAGE_LOCATION = "StudentHomepageMain";
        /// <summary>
        /// Compared with TimeSpan.TotalMinutes, a double, so 9.5 idle minutes does not prompt and
        /// 10.0 does.
        /// </summary>
        private readonly int IDLE_MINUTES_TO_PROMPT = 10;

        private readonly string BACK_BTN_NAME = "BackButton";
        private readonly string CONTINUE_BTN_NAME = "ContinueButton";
        private readonly string FORGOT_PASSWORD_BTN_NAME = "ForgotPasswordButton";
        private readonly string PASSWORD_TXT_FIELD_NAME = "PasswordInputField";
        private readonly string INFO_TXT_NAME = "ErrorMessage";
        private readonly string CONTENT_CAMERA = "ContentCamera";

        #endregion FinalVariables

        #region Variables

        private Button m_backButton, m_continueButton, m_forgotPasswordButton;
        private TextMeshProUGUI m_infoText;
        private InputField m_passwordTextField;
        private Camera m_contentCamera;
        private Vector3 m_lastMousePos = Vector3.zero;
        /// <summary>
        /// Static, so these values are shared by every instance, outlive the page and can be read
        /// or set from other classes.
        /// </summary>
        public static DateTime m_lastFocusTime, m_lastTimeInitialized;
        private Coroutine m_timerCoroutine;

        private static ParentDashboardPassword m_instance;

        /// <summary>
        /// Cleared by Show and set only by a valid password in OnPasswordValidated.
        /// </summary>
        public static bool m_isUserLoggedAndActive = false;

        #endregion Variables

        #region SingletonPattern

        public static ParentDashboardPassword instance
        {
            get
            {
                return m_instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // The instance is assigned before the check, so the idle timer starts once per
            // component whose m_timerCoroutine is still null, and m_lastFocusTime is reset so idle
            // time counts from now.
            m_instance = this;
            if (instance != null && instance.m_timerCoroutine == null)
            {
                m_lastFocusTime = DateTime.Now;
                instance.m_timerCoroutine = StartCoroutine(TimerCoroutine());
            }

            OrientationManager.Instance.SetInitialOrientation();
            Transmitter.instance.Send(new ChangeShellPanelSC(false));
        }

        /// <summary>
        /// Runs while the static instance is non-null; WaitForSecondsRealtime keeps the one-second
        /// tick independent of Time.timeScale. For example, with m_lastFocusTime 600 seconds back,
        /// TotalMinutes is 10, the check passes and Show runs, unless the page is already showing.
        /// </summary>
        private IEnumerator TimerCoroutine()
        {
            while (instance != null)
            {
                if (!instance.IsPopupActive)
                {
                    if ((DateTime.Now - m_lastFocusTime).TotalMinutes >= IDLE_MINUTES_TO_PROMPT)
                    {
                        Show();
                    }
                }
                yield return new WaitForSecondsRealtime(1.0f);
            }
        }

        #endregion SingletonPattern

        #region ScriptInitializations

        /// <summary>
        /// Called by ParentDashboardPasswordLoader after instantiation. The lookups come first
        /// because HideInfoText and SetUpButtonListeners use the found components, and Hide leaves
        /// the page hidden until an idle check shows it.
        /// </summary>
        public void InitPasswordPage()
        {
            m_backButton = GetComponentByName<Button>(BACK_BTN_NAME);
            m_continueButton = GetComponentByName<Button>(CONTINUE_BTN_NAME);
            m_forgotPasswordButton = GetComponentByName<Button>(FORGOT_PASSWORD_BTN_NAME);
            m_infoText = GetComponentByName<TextMeshProUGUI>(INFO_TXT_NAME);
            m_passwordTextField = GetComponentByName<InputField>(PASSWORD_TXT_FIELD_NAME);
            m_contentCamera = GetComponentByName<Camera>(CONTENT_CAMERA);

            HideInfoText();
            SetUpButtonListeners();
            m_lastTimeInitialized = DateTime.Now;
            Hide();
        }

        /// <summary>
        /// Searches every descendant, inactive ones included, and returns T from the first object
        /// whose name matches. If that object has no T, this returns its GetComponent result rather
        /// than looking at later matches. With no match it logs a warning and returns default(T).
        /// </summary>
        public T GetComponentByName<T>(string p_objectName)
        {
            Transform[] components = transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform component in components)
            {
                if (component.name == p_objectName)
                {
                    return component.GetComponent<T>();
                }
            }
            Debug.LogWarning("No object name " + p_objectName + " was found in " + transform.name);
            return default(T);
        }

        /// <summary>
        /// Activate the listeners for the relative buttons
        /// </summary>
        private void SetUpButtonListeners()
        {
            // All three buttons must have been found by InitPasswordPage; a null one throws here.
            m_backButton.onClick.AddListener(OnBackButtonClicked);
            m_continueButton.onClick.AddListener(OnContinueClicked);
            m_forgotPasswordButton.onClick.AddListener(OnForgotPasswordClicked);
        }

        private void OnForgotPasswordClicked()
        {
            Transmitter.instance.Send(new ShowMessageSC("Popup", "ForgotPassword", "Popup_ForgotPassword"));
        }

        private void OnBackButtonClicked()
        {
            string goToPage = UserDataManager.instance.GetUserGoToLocation();
            // A null or empty go-to location falls back to the student homepage scene.
            if (goToPage == null || goToPage == string.Empty)
            {
                Transmitter.instance.Send(new LoadSceneSC(STUDENT_HOMEPAGE_LOCATION));
            }
            else
            {
                Transmitter.instance.Send(new LoadSceneSC(goToPage));
            }
        }

        private void OnContinueClicked()
        {
            if (m_passwordTextField != null)
            {
                // The text is read for the request before the field is cleared, so the field
                // empties whether or not the password turns out valid.
                ValidatePassword(m_passwordTextField.text);
                m_passwordTextField.text = string.Empty;
            }
            else
            {
                Debug.LogError("No component was referenced to password input field");
            }
        }

        private void ValidatePassword(string p_password)
        {
            // The indicator is hidden again in FinishOnPasswordValidated, which both the success
            // and the error callback reach.
            LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
            UserDataManager.instance.MasterUserData.ValidatePassword(p_password, OnPasswordValidated, OnPasswordValidatedError);
        }

        /// <summary>
        /// If p_text is null, its presumed to not change text but to show the object. 
        /// </summary>
        private void ShowInfoText(string p_text = "", float p_time = 0)
        {
            // Null or empty p_text keeps the current message. A positive p_time schedules
            // HideInfoText by name through Invoke, so that string must keep matching the method
            // name.
            m_infoText.gameObject.SetActive(true);
            if (!string.IsNullOrEmpty(p_text))
            {
                m_infoText.text = p_text;
            }

            if (p_time > 0)
            {
                Invoke("HideInfoText", p_time);
            }
        }

        private void HideInfoText()
        {
            m_infoText.gameObject.SetActive(false);
        }

        #endregion ScriptInitializations

        #region TurnOnTurnOff
        public void Hide()
        {
            HideInfoText();
            ChangePasswordPageState(false);
            UnityWebviewController.instance.HandleSC(new AllPopupsDestroyedSC());
        }

        public void Show()
        {
            UnityWebviewController.instance.HandleSC(new PopupInstantiatedSC());
            ChangePasswordPageState(true);
            // Showing the prompt always marks the user as no longer logged in and active.
            m_isUserLoggedAndActive = false;
        }

        public bool IsPopupActive
        {
            get
            {
                // Follows the content camera's active state, which ChangePasswordPageState sets,
                // so it reads false when no camera was found. The middle term uses
                // UnityEngine.Object's bool conversion, which is false for destroyed objects.
                return m_contentCamera != null && m_contentCamera.gameObject &&  m_contentCamera.gameObject.activeInHierarchy;
            }

        }

        /// <summary>
        /// Hides by disabling the Canvas, CanvasScaler and GraphicRaycaster instead of deactivating
        /// this GameObject, so Update and the idle coroutine keep running while the prompt is
        /// hidden. All three components must be on this object, because GetComponent returns null
        /// otherwise.
        /// </summary>
        private void ChangePasswordPageState(bool p_show)
        {
            GetComponent<Canvas>().enabled = p_show;
            GetComponent<CanvasScaler>().enabled = p_show;
            GetComponent<GraphicRaycaster>().enabled = p_show;
            if (m_contentCamera != null)
            {
                m_contentCamera.gameObject.SetActive(p_show);
            }
        }
        #endregion TurnOnTurnOff

        #region ServerResponses

        private void OnPasswordValidated(CYDAVIK.DalneTia.Models.Parent.ValidatePassword p_payload)
        {
            // An invalid password only shows the message object again with its current text and
            // leaves the page open.
            if (p_payload.valid)
            {
                Hide();
                m_lastFocusTime = DateTime.Now;
                m_isUserLoggedAndActive = true;
            }
            else
            {
                ShowInfoText();
            }
            FinishOnPasswordValidated();
        }

        private void OnPasswordValidatedError(CYDAVIK.WebServices.V1.IEndpointError error)
        {
            // On a request error the page stays as it was and only the progress indicator is
            // hidden.
            FinishOnPasswordValidated();
        }

        private void FinishOnPasswordValidated()
        {
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }

        #endregion ServerResponses

        #region OtherEventListener

        private void OnApplicationFocus(bool hasFocus)
        {
            // Losing focus stamps the time, and regaining it checks the gap: focus lost and
            // regained 12 minutes later gives 12 ≥ 10, so Show runs.
            if (hasFocus)
            {
                if ((DateTime.Now - m_lastFocusTime).TotalMinutes >= IDLE_MINUTES_TO_PROMPT)
                {
                    Show();
                }
            }
            else
            {
                m_lastFocusTime = DateTime.Now;
            }
        }



        private void OnApplicationPause(bool pauseStatus)
        {
            // Same rule as OnApplicationFocus: pausing stamps the time, and resuming after 10 or
            // more minutes shows the prompt.
            if (pauseStatus)
            {
                m_lastFocusTime = DateTime.Now;
            }
            else
            {
                if ((DateTime.Now - m_lastFocusTime).TotalMinutes >= IDLE_MINUTES_TO_PROMPT)
                {
                    Show();
                }
            }
        }

        private void Update()
        {
            // Only touches count as activity here; mouse movement or clicks do not reset
            // m_lastFocusTime.
            if (Input.touchCount > 0)
            {
                m_lastFocusTime = DateTime.Now;
            }
            m_lastMousePos = Input.mousePosition;
        }

        private void OnDestroy()
        {
            // Stops this component's idle timer; the static m_lastTimeInitialized takes the
            // destruction time and outlives the instance.
            if (m_timerCoroutine != null)
            {
                StopCoroutine(m_timerCoroutine);
            }
            m_lastTimeInitialized = DateTime.Now;
        }

        #endregion OtherEventListener

    }
}

/*
 * Popup that shows how much of the user's time limit remains and asks for the parent password
 * before opening the extend-time or disable-time-limit popups. InitAndShowWidow finds its child
 * widgets, subscribes to the LF handler's translation event, sends a request for the time left and
 * then shows the window. The time arrives through HandleSC and is formatted into the text, and the
 * formatting is redone after every translation pass. Typing into the password field lifts the
 * button blocker, and the two gated buttons run their action only when the password endpoint
 * reports the password valid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using CYDAVIK.DalneTia.Models.Parent;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.Popups;
using Core.Localization.LinguaFranca.Runtime;


namespace CYDAVIK.DalneTia.Popups
{
/// <summary>
/// Listens for window-open events, pushed time-left updates and the reply to its own time-left
/// request.
/// </summary>
public class UserTimeLimitTimeLeftPopup : ELAWindow,
    ISynapseListener<WindowRegisteredOpenSC>,
    ISynapseListener<UserTimeLimitTimeLeftSC>,
    ISynapseListener<ResponseUserTimeLeftSC>
{
    private const string ERROR_TEXT_OBJECT_NAME = "ErrorText";
    private const string PASSWORD_INPUT_OBJECT_NAME = "PasswordInputField";
    /// <summary>
    /// A path relative to the popup root, looked up with Transform.Find rather than by child name.
    /// </summary>
    private const string BLOCKER_OBJECT_NAME = "Content/UIPanel/Footer/Blocker";
    private const string TIME_LEFT_TEXT_OBJECT_NAME = "SectionText";
    private const string ADDITIONAL_CONTENT_NAME = "Popups/UserTimeLimitTimeLeftPopupAdditionalContent";
    private const string LF_HANDLER_OBJECT_NAME = "UIPanel";
    
    /// <summary>
    /// Remaining time, treated as minutes by FormatTimeLeft; it stays 0 until the first command
    /// arrives.
    /// </summary>
    private int userTimeLeft = 0;
    private TextMeshProUGUI timeLeftText;
    
    /// <summary>
    /// Untranslated format strings written into the text before translation; {0} and {1} take hours
    /// and minutes.
    /// </summary>
    private string timeLeftStringFormatWithHours = "{0} hr {1} min";
    private string timeLeftStringFormatWithoutHours = "{0} min";
    private LFHandlerComponent lFHandler;

    /// <summary>
    /// True while a password check awaits its reply, so repeated button presses are ignored.
    /// </summary>
    private bool requestInProgress = false;
    private TextMeshProUGUI errorText;
    private InputField userInputField;
    private GameObject buttonsBlocker;
    private TextToTranslate_Popups timeLeftTextTranslation;

    public override void InitAndShowWidow(string title, string message, string windowsStyle, Action<string> externalCallBack,
            List<string> lables, List<Texture2D> images, bool blockCollect = true)
    {
        // get the LF Handler
        lFHandler = WindowsUtils.FindELAChild<LFHandlerComponent>(gameObject, LF_HANDLER_OBJECT_NAME);
        if (lFHandler == null)
        {
            Debug.LogError("LF_HANDLER_OBJECT_NAME is null on Popup_UserTimeLimit_TimeLeft prefab. Check that the gameobject named UIPanel exists and that it has a LFHandlerComponent component on it.");
        }
        // Each translation pass ends in OnTextTranslated, which reformats the time so the numbers
        // are put back into the translated text; OnDestroy removes this handler.
        lFHandler.TextTranslated += OnTextTranslated;
        
        // get the time left TMP text
        timeLeftText = WindowsUtils.FindELAChild<TextMeshProUGUI>(gameObject, TIME_LEFT_TEXT_OBJECT_NAME);
        if (timeLeftText == null)
        {
            Debug.LogError("timeLeftText is null on Popup_UserTimeLimit_TimeLeft prefab. Check that the gameobject named SectionText exists and that it has a TextMeshProUGUI component on it.");
        }
        else
        {
            timeLeftTextTranslation = timeLeftText.gameObject.GetComponent<TextToTranslate_Popups>();
            if (timeLeftTextTranslation == null)
            {
                Debug.LogError("timeLeftTextTranslation is null on gameobject: SectionText. Check that the gameobject named SectionText exists and that it has a TextToTranslate_Popups component on it.");
            }
        }

        // Set up the password field and button blocker
        errorText = WindowsUtils.FindELAChild<TextMeshProUGUI>(gameObject, ERROR_TEXT_OBJECT_NAME);
        if (errorText == null)
        {
            Debug.LogError("errorText is null on Popup_UserTimeLimit_TimeLeft prefab. Check that the gameobject named ErrorText exists and that it has a TextMeshProUGUI component on it.");
        }
        errorText.gameObject.SetActive(false);

        Transform blocker = gameObject.transform.Find(BLOCKER_OBJECT_NAME);
        if (blocker!=null)
        {
            buttonsBlocker = blocker.gameObject;
            if (buttonsBlocker == null)
            {
                Debug.LogError("buttonsBlocker is null on Popup_UserTimeLimit_TimeLeft prefab. Check that the gameobject named Content/UIPanel/Footer/Blocker exists.");
            }
        }

        userInputField = WindowsUtils.FindELAChild<InputField>(gameObject, PASSWORD_INPUT_OBJECT_NAME);
        if (userInputField == null)
        {
            Debug.LogError("userInputField is null on Popup_UserTimeLimit_TimeLeft prefab. Check that the gameobject named PasswordInputField exists and that it has a InputField component on it.");
        }
        // Every edit to the password field updates the button blocker through
        // OnInputFieldValueChanged.
        userInputField.onValueChanged.AddListener(OnInputFieldValueChanged);
        userInputField.text = string.Empty;
        
        // Show the popup
        Transmitter.instance.Send(new RequestUserTimeLeftSC());
        // Set before the base call so the value is already in place when the window is shown.
        m_additionalContentJson = ADDITIONAL_CONTENT_NAME;
            base.InitAndShowWidow(title, message, windowsStyle, externalCallBack, lables, images, blockCollect);
    }

    /// <summary>
    /// Reply to the request sent on init; stores the time and redraws the text.
    /// </summary>
    public void HandleSC(ResponseUserTimeLeftSC command)
    {
        userTimeLeft = command.userTimeLimitTimeLeft;
        UpdateTimeLeftText();
    }

    private void OnTextTranslated(object sender, EventArgs e) 
    {
        UpdateTimeLeftText();
    }

    private void UpdateTimeLeftText()
    {
        if (timeLeftText != null)
            timeLeftText.text = FormatTimeLeft(userTimeLeft);
        else
            Debug.LogError("timeLeftText is null on UserTimeLimitTimeLeftPopup prefab. Check that the gameobject named TimeLeftText exists and that it has a TextMeshProUGUI component on it.");
    }
    /// <summary>
    /// Splits the minutes into hours and a remainder: 135 gives hours 2 and minutes 15, which the
    /// untranslated format turns into "2 hr 15 min"; 45 gives hours 0 and the minutes-only format,
    /// "45 min".
    /// </summary>
    private string FormatTimeLeft(int timeLeft)
    {
        StringBuilder builder = new StringBuilder();
        int hours = timeLeft / 60;
        int minutes = timeLeft - (hours * 60);
        if(hours > 0)
        {
            // The chosen format is written into the text itself so the translation component below
            // can translate it in place.
            timeLeftText.text = timeLeftStringFormatWithHours;
        }
        else
        {
            timeLeftText.text = timeLeftStringFormatWithoutHours;
        }
        if( timeLeftTextTranslation != null)
        {
            // Whatever the text holds after this refresh becomes the format string, so a
            // translated format must keep the {0} and {1} placeholders.
            timeLeftTextTranslation.RefreshDumpKeyAndTranslate();
        }
        if(hours > 0)
        {
            builder.AppendFormat(timeLeftText.text, hours, minutes);
        }
        else
        {
            builder.AppendFormat(timeLeftText.text, minutes);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Pushed update of the remaining time, handled the same way as the reply to the popup's own
    /// request.
    /// </summary>
    public void HandleSC(UserTimeLimitTimeLeftSC command)
    {
        userTimeLeft = command.userTimeLimitTimeLeft;
        UpdateTimeLeftText();
    }

    /// <summary>
    /// Closes this popup when the expired, extend-time or disable-confirmation popup is registered
    /// as open, so it does not stay underneath them.
    /// </summary>
    public void HandleSC(WindowRegisteredOpenSC command)
    {
        var type = command.window.GetType();

        if(type == typeof(UserTimeLimitExpiredPopup)
            ||  type == typeof(UserTimeLimitExtendTimePopup)
            || type == typeof(UserTimeLimitDisableTimeLimitConfirmationPopup))
        {
            CloseWindow();
        }
    }

    #region State changes
    /// <summary>
    /// Reads the field's text rather than the passed value; an empty field turns the blocker on and
    /// any typed character turns it off, so the footer buttons stay covered until something is
    /// entered.
    /// </summary>
    private void OnInputFieldValueChanged(string value)
    {
        if(userInputField.text.Length >= 1)
        {
            SetBlockerState(false);
        }
        else
        {
            SetBlockerState(true);
        }
    }

    private void SetBlockerState(bool enabled)
    {
        buttonsBlocker.SetActive(enabled);
    }
    #endregion


    #region Interface handling
    public override void StartAnalyticsView()
    {
        AnalyticsReportView();
    }

    /// <summary>
    /// The adjust and disable buttons run their action only after the password check succeeds; any
    /// other button name goes to the base window handling.
    /// </summary>
    public override void OnWindowButtonPressed(string buttonName)
    {
        switch (buttonName)
        {
            case "AdjustTimeLimitButton":
                // Go adjust time limit
                ValidatePassword(OpenExtendTimePopup);
                break;
            case "DisableTimeLimitButton":
                // Go to close popups and focus on time limit off toggle
                ValidatePassword(OpenDisableTimeLimitConfirmationPopup);
                break;
            case "ForgotPasswordButton":
                // Open new window to forgot password
                OnForgotPasswordButtonWasClicked();
                break;
            default:
                base.OnWindowButtonPressed(buttonName);
                break;
        }
    }
    #endregion

    #region Button Responders

    private void OpenDisableTimeLimitConfirmationPopup()
    {
        WindowsManager.instance.OpenDisableTimeLimitConfirmationPopup(GetType());
    }

    private void OpenExtendTimePopup()
    {
        WindowsManager.instance.OpenUserTimeLimitExtendTimePopup();
    }

    private void OnForgotPasswordButtonWasClicked()
    {
        // Opens the password reset page in the system browser.
        Application.OpenURL("https://www.dalnetia.cn/reset-password");
    }

    //This function checks against our endpoint when the user attempts to validate against the time limit.
    //If the endpoint passes, then they'll get access to disable or extend.
    private void ValidatePassword(Action successCallback)
    {
        // Returns at once while an earlier check is pending; both reply callbacks clear the flag.
        if (requestInProgress)
            return;

        // Hides any earlier error before the new attempt.
        errorText.gameObject.SetActive(false);
        requestInProgress = true;

        var password = userInputField.text;
        CYDAVIK.DalneTia.Client.Endpoints.Parent.ValidatePassword(password,
            (valid) =>
            {
                var self = this;
                // Unity's overloaded equality makes a destroyed popup compare equal to null, so a
                // reply that arrives after the window closed does nothing.
                if (self == null)
                {
                    return;
                }
                // A wrong password only shows the error text and leaves the popup open.
                if (valid.valid)
                {
                    var callback = successCallback;
                    if (callback != null)
                    {
                        callback();
                    }
                }
                else
                {
                    errorText.gameObject.SetActive(true);
                }
                requestInProgress = false;
            },
            error =>
            {
                var self = this;
                if (self == null)
                {
                    return;
                }
                // A failed request is treated like a wrong password: it is logged, the error text
                // is shown and the guard is released.
                Debug.LogError("ValidatePassword had an error: " + error.ToString());
                errorText.gameObject.SetActive(true);
                requestInProgress = false;
            },
            true, null, null);
    }
    #endregion

    protected override void OnDestroy()
    {
        // Unsubscribing stops the LF handler from calling into this destroyed popup.
        if (lFHandler != null) {
            lFHandler.TextTranslated -= OnTextTranslated;
        }
        base.OnDestroy();
    }
}
}

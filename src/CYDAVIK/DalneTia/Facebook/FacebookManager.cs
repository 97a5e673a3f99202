/*
 * Posts app events from the game to the Facebook Graph API as a form request. Each static entry
 * point funnels into the singleton's SendEventWithParameters, so Awake must have set instance
 * before any of them runs. That method drops the event when there is no app id or the name is not
 * a key of the event map. Otherwise it builds the form from bundle data, the advertising id and a
 * one-element JSON array of event parameters. A coroutine then waits for the request and logs the
 * result.
 */
using UnityEngine;
using CYDAVIK.Core.V1.AppData;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace CYDAVIK.DalneTia.Facebook
{
    /// <summary>
    /// JSON shape of an event sent from the site side, with its fields bound to the keys
    /// "logEvent", "valueToSum" and "parameters".
    /// </summary>
    public class FacebookLogEventActivity : Webview.Components.SiteToUnityCall
    {
        [JsonProperty("logEvent")]
        public string m_eventName;

        [JsonProperty("valueToSum")]
        public float? m_valueToSum;

        [JsonProperty("parameters")]
        public Dictionary<string, object> m_parameters;
    }

    public class FacebookManager : MonoBehaviour
    {
        public static FacebookManager instance;

        /// <summary>
        /// Keys are the names callers pass, and the values are what goes out as _eventName, so
        /// "Purchased" is sent as "fb_mobile_purchase". Lookup uses the default comparer, so names
        /// are case-sensitive.
        /// </summary>
        public static Dictionary<string, string> m_facebookEventMap = new Dictionary<string, string> {
            { "AchievedLevel", "fb_mobile_level_achieved" },
            { "ActivatedApp", "fb_mobile_activate_app" },
            { "InstalledApp", "fb_mobile_first_app_launch" },
            { "AddedPaymentInfo", "fb_mobile_add_payment_info" },
            { "AddedToCart", "fb_mobile_add_to_cart" },
            { "AddedToWishlist", "fb_mobile_add_to_wishlist" },
            { "CompletedRegistration", "fb_mobile_complete_registration" },
            { "CompletedTutorial", "fb_mobile_tutorial_completion" },
            { "InitiatedCheckout", "fb_mobile_initiated_checkout" },
            { "Purchased", "fb_mobile_purchase" },
            { "Rated", "fb_mobile_rate" },
            { "Searched", "fb_mobile_search" },
            { "SpentCredits", "fb_mobile_spent_credits" },
            { "UnlockedAchievement", "fb_mobile_achievement_unlocked" },
            { "ViewedContent", "fb_mobile_content_view" }
        };


        private const string VERSION_API = "v2.1";
        /// <summary>
        /// PlayerPrefs key for the install flag. GetInt returns 0 when the key is absent, so a
        /// missing key counts as a first launch.
        /// </summary>
        private const string APP_INSTALL_FLAG = "app_install_player_pref";


        #region destroy
        /// <summary>
        /// Keeps one active manager. A later duplicate destroys only its own component, not its
        /// game object, and the first stays as instance.
        /// </summary>
        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("FacebookManager already exists on game-object " +
                    instance.gameObject.name + ". Deleting redundant FacebookManager on game-object " + gameObject.name);
                Destroy(this);
            }
            else {
                Debug.Log("FacebookManager: Instanced.");
                instance = this;
            }
        }
        #endregion

        #region event logging
        /// <summary>
        /// Deserializes the event and returns with an error log when the JSON is malformed or is
        /// the literal null. A missing valueToSum is sent as 0.
        /// </summary>
        public static void LogEvent(string inSerializedFBEvent)
        {
            Debug.Log("FacebookManager: About to LogEvent: " + inSerializedFBEvent);
            FacebookLogEventActivity _ev = null;
            try {
                _ev = JsonConvert.DeserializeObject<FacebookLogEventActivity>(inSerializedFBEvent);
            } catch (JsonException) {
                // A malformed string is invalid input, as below.
            }

            if (_ev == null) {
                Debug.LogError("FacebookManager: Event input is invalid.");
                return;
            }
            instance.SendEventWithParameters(_ev.m_eventName, _ev.m_valueToSum ?? 0, _ev.m_parameters);
        }

        /// <summary>
        /// Sends a value of 0 and no parameters; the name still has to be a key of the event map.
        /// </summary>
        public static void LogEventOnlyName(string inName)
        {
            Debug.Log("FacebookManager: About to LogEventOnlyName: " + inName);
            instance.SendEventWithParameters(inName, 0, null);
        }

		/// <summary>
		/// Sends ActivatedApp on every call and InstalledApp only while the install flag is 0. The
		/// same object is reused with only its name changed, so both events carry 0 and no
		/// parameters.
		/// </summary>
		public static void LogLaunchAndInstall()
		{
			// logging activate-app event
			FacebookLogEventActivity _activateApp = new FacebookLogEventActivity();
			_activateApp.m_eventName = "ActivatedApp";
			_activateApp.m_valueToSum = 0;
			_activateApp.m_parameters = null;
			LogEvent(JsonConvert.SerializeObject(_activateApp));

			Debug.Log("FacebookManager: Facebook event logged for app-launch.");


			// logging app-install
			int _appInstallFlag = PlayerPrefs.GetInt(APP_INSTALL_FLAG);

			if (_appInstallFlag == 0)
			{ // app install
				_activateApp.m_eventName = "InstalledApp";
				LogEvent(JsonConvert.SerializeObject(_activateApp));

				Debug.Log("FacebookManager: Facebook event logged for app-install.");
				// The flag is set as soon as the request has been started, whether or not it later
				// succeeds, so InstalledApp is not re-sent on later calls.
				PlayerPrefs.SetInt(APP_INSTALL_FLAG, 1);
			}
			// no requirement to log repeat-app-install
		}

        /// <summary>
        /// Builds and sends one event request. Both checks return before any form is built, so a
        /// dropped event starts no coroutine.
        /// </summary>
        private void SendEventWithParameters(string inEventName, float inValueToSum, Dictionary<string, object> inParams)
        {
            if (string.IsNullOrEmpty(AppData.FacebookAppID)) {
                Debug.LogWarning("FacebookManager: No app-id found for Facebook app. Not logging facebook event.");
                return;
            }

            // validate event-name
            if (!m_facebookEventMap.ContainsKey(inEventName))
            {
                Debug.LogError("FacebookManager: Unrecognised facebook event: " + inEventName + "\nNot sending this event.");
                return;
            }

            // prepare the outgoing POST form
            WWWForm _form = new WWWForm();
            _form.AddField("event", "CUSTOM_APP_EVENTS");
            _form.AddField("bundle_version", Application.version);
            // The bundle id is looked up per store in StoreID, keyed by the current Store.
            _form.AddField("bundle_id", AppData.StoreID[AppData.Store]);
            _form.AddField("application_tracking_enabled", "1");
            _form.AddField("advertiser_tracking_enabled", "1");
            string _advertiserID = string.Empty;
            // The advertising id is read from the loading-indicator singleton and sent unchanged.
            _advertiserID = CYDAVIK.UI.V1.LoadingIndicatorHandler.instance.m_advertisingID;
			Debug.Log("FacebookManager: Advertising-ID is: " + _advertiserID);
			_form.AddField("advertiser_id", _advertiserID);

            // The four reserved keys go in first, so caller parameters with the same names cannot
            // replace them.
            Dictionary<string, string> _eventParams = new Dictionary<string, string>();
            _eventParams.Add("_eventName", m_facebookEventMap[inEventName]);
            _eventParams.Add("_valueToSum", inValueToSum.ToString());
            DateTime _unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // This holds seconds since the Unix epoch in UTC, which
            // Convert.ToInt32 rounds to a whole number.
            double _secondsSinceEpoch = (DateTime.UtcNow - _unixEpoch).TotalSeconds;
			// For example, 1700000000.6 seconds becomes "1700000001".
			_eventParams.Add("_logTime", Convert.ToInt32(_secondsSinceEpoch).ToString());
            _eventParams.Add("_appVersion", Application.version);
            if (inParams != null) {
                foreach (KeyValuePair<string, object> _param in inParams) {
                    // A key that repeats one of the four above is left out, and a null value is
                    // sent empty.
                    if (!_eventParams.ContainsKey(_param.Key)) {
                        _eventParams.Add(_param.Key, Convert.ToString(_param.Value));
                    }
                }
            }
            Debug.Log("FacebookManager: Current eventParams is:\n" + JsonConvert.SerializeObject(new Dictionary<string, string>[]{_eventParams}));
            // The field holds a JSON array with one object whose values are all strings, e.g.
            // [{"_eventName":"fb_mobile_purchase","_valueToSum":"0",...}].
            _form.AddField("custom_events", JsonConvert.SerializeObject(new Dictionary<string, string>[] { _eventParams }));
            Dictionary<string, string> _headers = _form.headers;
            // The form's own headers are kept and only User-Agent is replaced with the webview's
            // value.
            _headers["User-Agent"] = Webview.UnityWebviewController.instance.userAgent;

            // the final url to be requested at
            string _filledApiUrl = "https://graph.facebook.com/" + VERSION_API + "/" + AppData.FacebookAppID + "/activities";

#pragma warning disable 0618
            WWW _www = new WWW(_filledApiUrl, _form.data, _headers);
#pragma warning restore 0618

            // The coroutine runs on this component, so destroying the component also stops the
            // wait.
            StartCoroutine(ReceiveFBRequest(_www));
        }

        /// <summary>
        /// Yields until the request finishes and treats a null error as success. Either outcome is
        /// only logged; nothing is retried or returned.
        /// </summary>
        private System.Collections.IEnumerator ReceiveFBRequest(WWW www)
        {
#pragma warning disable 0618
            yield return www;
#pragma warning restore 0618
            if (www.error == null)
            {
                Debug.Log("FacebookManager: Request sent successfully. " + www.text);
            }
            else
            {
                Debug.Log("FacebookManager: Request returned with error: " + www.error);
            }
        }

        #endregion
    }
}

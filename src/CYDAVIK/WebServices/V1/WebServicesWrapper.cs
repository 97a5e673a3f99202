/*
 * Loads the settings file in Awake, seeds the domain table from it and starts one enumerate
 * coroutine that posts the device and app version to the settings' root URL. That coroutine alone
 * fills the endpoint table and merges domains. It sets m_isEnumerated when it ends, whether or not
 * it succeeded. Each request runs as its own coroutine that waits for that flag, looks up its
 * endpoint name in the table and posts its form. Parse turns the WWW result into the typed answer,
 * or null, for both enumerate and requests.
 */
namespace CYDAVIK.WebServices.V1
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using Newtonsoft.Json;
	using UnityEngine;
	using CYDAVIK.Core.V1;
	using CYDAVIK.Core.Platforms.V1;
	using CYDAVIK.ResourceEnumerate;

	/// <summary>
	/// The client of the app's web services. At start it enumerates the resources at the root URL
	/// of the settings file in StreamingAssets; the answer's domains and endpoints replace the
	/// settings' domains. Requests wait for that answer, post their parameters to the endpoint's
	/// URL and hand the JSON answer to their callback, or null when the request failed.
	/// </summary>
	public class WebServicesWrapper : MonoSingleton<WebServicesWrapper>
	{
		public const string SETTINGS_FILE = "WebServicesSettings.json";

		public static string USER_START_ACTIVITY;

		public static class DomainKey
		{
			public const string SiteRootUrl = "site_root_url";
			public const string CdnContentRootUrl = "cdn_content_root_url";
		}

		private class Settings
		{
			[JsonProperty(PropertyName = "root_url")]
			public string m_rootUrl;
			[JsonProperty(PropertyName = "api_domains")]
			public Dictionary<string, string> m_apiDomains = new Dictionary<string, string>();
		}

		/// <summary>
		/// Holds the settings domains first; a successful enumerate answer overwrites the keys it
		/// shares and adds new ones, while keys only the settings have stay.
		/// </summary>
		private Dictionary<string, string> m_domains;
		/// <summary>
		/// Stays empty unless enumeration succeeds, so after a failed enumerate every request logs
		/// an unknown endpoint and gets null.
		/// </summary>
		private Dictionary<string, string> m_endpoints = new Dictionary<string, string>();
		private bool m_isEnumerated;

		/// <summary>
		/// The resource-enumerate payload, once the server has answered.
		/// </summary>
		public ResourceEnumerateDataPayload resourceEnumerateData { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			Settings settings = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, SETTINGS_FILE)));
			m_domains = settings.m_apiDomains;
			StartCoroutine(EnumerateResources(settings.m_rootUrl));
		}

		private IEnumerator EnumerateResources(string rootUrl)
		{
			WWWForm form = new WWWForm();
			form.AddField("device", PlatformInfo.GetPlatformAsString());
			form.AddField("app_vers", Application.version);
			WWW www = new WWW(rootUrl, form);
			yield return www;
			ResourceEnumerateResponse<ResourceEnumerateDataPayload> response = Parse<ResourceEnumerateResponse<ResourceEnumerateDataPayload>>(www);
			if (response != null && response.m_success)
			{
				resourceEnumerateData = response.m_payload;
				foreach (KeyValuePair<string, string> domain in response.m_payload.m_apiDomains)
				{
					m_domains[domain.Key] = domain.Value;
				}
				m_endpoints = response.m_payload.m_apiEndpoints;
			}
			// Set on failure too, so requests waiting in Request go on instead of waiting forever.
			m_isEnumerated = true;
		}

		public void ApiRequestWithEndpoint<T>(string endpoint, Dictionary<string, string> args, Action<T> onComplete) where T : WebServicesResponse
		{
			StartCoroutine(Request(endpoint, Form(args), onComplete));
		}

		public void ApiRequestWithEndpointAndBinaryData<T>(string endpoint, string fieldName, string fileName, byte[] binaryContent, Dictionary<string, string> args, Action<T> onComplete) where T : WebServicesResponse
		{
			WWWForm form = Form(args);
			form.AddBinaryData(fieldName, binaryContent, fileName);
			StartCoroutine(Request(endpoint, form, onComplete));
		}

		public string GetDomainWithKey(string key)
		{
			string domain;
			// Before enumeration ends only the settings domains are known; a key found nowhere
			// gives an empty string.
			return m_domains.TryGetValue(key, out domain) ? domain : string.Empty;
		}

		private static WWWForm Form(Dictionary<string, string> args)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> arg in args)
			{
				form.AddField(arg.Key, arg.Value);
			}
			return form;
		}

		private IEnumerator Request<T>(string endpoint, WWWForm form, Action<T> onComplete) where T : WebServicesResponse
		{
			yield return new WaitUntil(() => m_isEnumerated);
			string url;
			if (!m_endpoints.TryGetValue(endpoint, out url))
			{
				Debug.LogError("WebServicesWrapper: unknown endpoint " + endpoint);
				// Callers get null both here and when Parse fails, and must handle it.
				onComplete(null);
				yield break;
			}
			WWW www = new WWW(url, form);
			yield return www;
			// Request checks nothing inside the parsed answer, so a reply the server marks
			// unsuccessful still arrives as a T.
			onComplete(Parse<T>(www));
		}

		private static T Parse<T>(WWW www) where T : class
		{
			if (www.error != null)
			{
				Debug.LogError("WebServicesWrapper: " + www.url + " failed: " + www.error);
				return null;
			}
			try
			{
				return JsonConvert.DeserializeObject<T>(www.text);
			}
			catch (JsonException e)
			{
				Debug.LogError("WebServicesWrapper: " + www.url + " answered what is not " + typeof(T).Name + ": " + e.Message);
				return null;
			}
		}
	}
}

/*
 * Json.NET model for a resource enumeration payload. It holds a token, a content hash, a server
 * timestamp, maps of API endpoints, domains and store entries, an action block with informative
 * and restrictive kill-switch prompts, and a tracker cookie. JsonProperty binds each field to its
 * JSON key, so renaming a C# field keeps the binding while changing a PropertyName breaks it.
 * Fields with initializers stay non-null when their key is absent from the JSON.
 */
namespace CYDAVIK.ResourceEnumerate
{
	using Newtonsoft.Json;
	using CYDAVIK.WebServices.V1;
	using System.Collections.Generic;

	[System.Serializable]
	public class ResourceEnumerateDataPayload : Payload
	{
		[JsonProperty(PropertyName = "token")]
		public string m_token;
		[JsonProperty(PropertyName = "content_hash")]
		public string m_contentHash;
		[JsonProperty(PropertyName = "server_timestamp")]
		public long m_serverTimeStamp;
		[JsonProperty(PropertyName = "api_endpoints")]
		public Dictionary<string, string> m_apiEndpoints = new Dictionary<string, string>();
		[JsonProperty(PropertyName = "api_domains")]
		public Dictionary<string, string> m_apiDomains = new Dictionary<string, string>();
		/// <summary>
		/// The key "action" holds an object whose "message" key carries the kill-switch data.
		/// </summary>
		[JsonProperty(PropertyName = "action")]
		public ResourceEnumerateActionData m_actionData = new ResourceEnumerateActionData();
		[JsonProperty(PropertyName = "store")]
		public Dictionary<string, string> m_store = new Dictionary<string, string>();
		[JsonProperty(PropertyName = "tracker_cookie")]
		public ResourceEnumerateTrackerCookie m_trackerCookie = new ResourceEnumerateTrackerCookie();
	}
	
	public class ResourceEnumerateActionData
	{
		[JsonProperty(PropertyName = "message")]
		public KillSwitchData killSwitchData = new KillSwitchData();
	}

	public class ResourceEnumerateTrackerCookie
	{
		[JsonProperty(PropertyName = "name")]
		public string m_name;
		[JsonProperty(PropertyName = "value")]
		public string m_value;
		[JsonProperty(PropertyName = "expire")]
		public int m_expire;
		[JsonProperty(PropertyName = "path")]
		public string m_path;
		[JsonProperty(PropertyName = "domain")]
		public string m_domain;
		[JsonProperty(PropertyName = "secure")]
		public bool m_secure;
	}

	public class KillSwitchData
	{
		/// <summary>
		/// These arrays have no initializer, so they stay null when "inform" or "restrict" is
		/// absent.
		/// </summary>
		[JsonProperty(PropertyName = "inform")]
		public KillSwitchPromptData[] informative;
		[JsonProperty(PropertyName = "restrict")]
		public KillSwitchPromptData[] restrictive;
	}

	public class KillSwitchPromptData
	{
		[JsonProperty(PropertyName = "identifier")]
		public string m_identifier;
		[JsonProperty(PropertyName = "device")]
		public string m_device;
		/// <summary>
		/// Nullable, so a missing api_vers stays null instead of becoming 0.
		/// </summary>
		[JsonProperty(PropertyName = "api_vers")]
		public float? m_apiVersion;
		[JsonProperty(PropertyName = "app_vers_min")]
		public string m_appVersionMin;
		[JsonProperty(PropertyName = "app_vers_max")]
		public string m_appVersionMax;
		/// <summary>
		/// A plain double, so a missing repeat_freq reads as 0.
		/// </summary>
		[JsonProperty(PropertyName = "repeat_freq")]
		public double m_repeatFrequency;
		[JsonProperty(PropertyName = "display_max")]
		public int m_displayMax;
		[JsonProperty(PropertyName = "os_min")]
		public string m_osMin;
		[JsonProperty(PropertyName = "os_max")]
		public string m_osMax;
		[JsonProperty(PropertyName = "image_bg")]
		public string m_imageBG;
		[JsonProperty(PropertyName = "title")]
		public string m_title;
		[JsonProperty(PropertyName = "message")]
		public string m_message;
		[JsonProperty(PropertyName = "action")]
		public string m_action;
	}
}

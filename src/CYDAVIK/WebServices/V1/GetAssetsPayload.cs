namespace CYDAVIK.WebServices.V1
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	/// <summary>
	/// The asset list's answer: for each key asked for, its assets by name, each with its path.
	/// </summary>
	public class GetAssetsPayload : Payload
	{
		[JsonProperty(PropertyName = "assets")]
		public Dictionary<string, Dictionary<string, string>> m_assets = new Dictionary<string, Dictionary<string, string>>();
	}
}

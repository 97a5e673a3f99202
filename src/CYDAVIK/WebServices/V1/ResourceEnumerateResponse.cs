/*
 * Generic response envelope holding a success flag, a payload of type T, and a layout dictionary
 * deserialized through ObjectOrEmptyArrayConverter.
 */
namespace CYDAVIK.WebServices.V1
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

	public class ResourceEnumerateResponse<T> : WebServicesResponse
	{
		[JsonProperty(PropertyName = "success")]
		public bool m_success;
		[JsonProperty(PropertyName = "payload")]
		public T m_payload;
		[JsonProperty(PropertyName = "layout")]
		[JsonConverter(typeof(ObjectOrEmptyArrayConverter<Dictionary<string, object>>))]
		public Dictionary<string, object> m_layout = new Dictionary<string, object>();
	}
}

namespace CYDAVIK.WebServices.V1
{
	using Newtonsoft.Json;

	/// <summary>
	/// The usual answer: whether the call succeeded, and its payload.
	/// </summary>
	public class CYDAVIKWebServicesResponse<T> : WebServicesResponse
	{
		[JsonProperty(PropertyName = "success")]
		public bool m_success;
		[JsonProperty(PropertyName = "payload")]
		public T m_payload;
	}
}

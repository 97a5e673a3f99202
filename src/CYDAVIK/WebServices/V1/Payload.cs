namespace CYDAVIK.WebServices.V1
{
	/// <summary>
	/// Base of the payloads the web services answer with.
	/// </summary>
	[System.Serializable]
	public class Payload
	{
	}
}

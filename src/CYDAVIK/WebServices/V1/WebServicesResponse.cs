namespace CYDAVIK.WebServices.V1
{
	/// <summary>
	/// Base of every JSON answer of the web services.
	/// </summary>
	public class WebServicesResponse
	{
	}
}

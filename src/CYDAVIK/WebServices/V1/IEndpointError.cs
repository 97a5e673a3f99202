namespace CYDAVIK.WebServices.V1
{
	/// <summary>
	/// Why a call to an endpoint failed; ToString tells it.
	/// </summary>
	public interface IEndpointError
	{
	}
}

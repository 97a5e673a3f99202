namespace CYDAVIK.WebServices.V1
{
	using CYDAVIK.Core.V1;

	/// <summary>
	/// Keeps the content data the web services hand the app for the whole run. Each app has its own
	/// kind in its first scene, e.g. ELAMWSDataCache.
	/// </summary>
	public class MWSDataCache : MonoSingleton<MWSDataCache>
	{
	}
}

/*
 * Tells phones from tablets; PHONE comes first, so it is the default.
 */
namespace CYDAVIK.Core.V1.Settings
{
	public enum HandheldType
	{
		PHONE,
		TABLET
	}
}

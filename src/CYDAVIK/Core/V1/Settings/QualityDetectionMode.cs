/*
 * Modes of quality detection; DPI is the only one, so it is the default.
 */
namespace CYDAVIK.Core.V1.Settings
{
	public enum QualityDetectionMode
	{
		DPI
	}
}

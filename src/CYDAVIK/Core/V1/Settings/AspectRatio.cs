/*
 * Names screen aspect ratios; UNKNOWN comes first, so it is the default value.
 */
namespace CYDAVIK.Core.V1.Settings
{
	public enum AspectRatio
	{
		UNKNOWN,
		STANDARD_4_3,
		STANDARD_3_2,
		WIDE_16_10,
		WIDE_16_9
	}
}

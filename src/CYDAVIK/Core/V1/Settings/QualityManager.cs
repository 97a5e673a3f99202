/*
 * Static helpers that classify the running device from screen metrics. GetDisplaySize turns pixel
 * size and DPI into a diagonal in inches, GetDeviceType compares that diagonal with a 5.7-inch
 * threshold, and DeviceTypeString wraps the result as text. GetRealDeviceName turns iOS model
 * identifiers into readable names through a lookup table. GetAspect classifies a camera's aspect,
 * and IsWideScreen classifies the screen's width/height ratio against 4:3. GetQualityIndex returns
 * 0 for any mode.
 */
namespace CYDAVIK.Core.V1.Settings
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Serializable, so entries in the public m_qualitySettings list can be edited in the Unity
	/// inspector.
	/// </summary>
	[System.Serializable]
	public class QualitySetting
	{
		public int m_minDpi = 0;
		public int m_maxDpi = 1;
		public string m_identifier = string.Empty;
	}

	public class QualityManager : MonoBehaviour
	{
		/// <summary>
		/// Diagonal in inches at or above which GetDeviceType reports a tablet.
		/// </summary>
		private const float PHONE_MAX_SIZE = 5.7f;
		/// <summary>
		/// Approximation of 4/3 (1.3333); IsWideScreen treats ratios within 0.02 of it as 4:3.
		/// </summary>
		private const float RATIO_4_3 = 1.333f;

		private QualityDetectionMode m_qualityDetectionMode;

		public List<QualitySetting> m_qualitySettings = new List<QualitySetting>();
		/// <summary>
		/// Keyed by SystemInfo.deviceModel identifiers; GetRealDeviceName returns any model missing
		/// from this table unchanged.
		/// </summary>
		private static Dictionary<string, string> m_iOSDeviceNames = new Dictionary<string, string>
		{
	    	{ "iPhone1,1"		, "iPhone1G GSM" 				},
	    	{ "iPhone1,2"		, "iPhone3G GSM" 				},
	    	{ "iPhone2,1"		, "iPhone3GS GSM" 				},
	    	{ "iPhone3,1"		, "iPhone4 GSM" 				},
	    	{ "iPhone3,2"		, "iPhone4 GSM Rev A"			},
	    	{ "iPhone3,3"		, "iPhone4 CDMA"				},
	    	{ "iPhone4,1"		, "iPhone4S"					},
	    	{ "iPhone5,1"		, "iPhone5"						},
	    	{ "iPhone5,2"		, "iPhone5 "					},
	    	{ "iPhone5,3"		, "iPhone5C"					},
	    	{ "iPhone5,4"		, "iPhone5C"					},
	    	{ "iPhone6,1"		, "iPhone5S"					},
	    	{ "iPhone6,2"		, "iPhone5S"					},
	    	{ "iPhone7,1"		, "iPhone6 Plus"				},
	    	{ "iPhone7,2"		, "iPhone6"						},
	    	{ "iPhone8,1"		, "iPhone6s Plus"				},
	    	{ "iPhone8,2"		, "iPhone6s"					},
		    { "iPhone8,4"		, "iPhoneSE"					},
		    { "iPhone9,1" 		, "iPhone7 (A1660/A1779/A1780)"	},
		    { "iPhone9,2" 		, "iPhone7 Plus (A1661/A1785/A1786)"},
		    { "iPhone9,3" 		, "iPhone7 (A1778)" 			},
		    { "iPhone9,4" 		, "iPhone7 Plus (A1784)" 		},
	    	{ "iPod1,1"  		, "iPod 1G" 					},
	    	{ "iPod2,1"  		, "iPod 2G" 					},
	    	{ "iPod3,1"  		, "iPod 3G" 					},
	    	{ "iPod4,1"  		, "iPod 4G" 					},
	    	{ "iPod5,1"  		, "iPod 5G" 					},
	    	{ "iPod7,1"  		, "iPod 6G" 					},
	    	{ "iPad1,1"  		, "iPad WiFi" 					},
	    	{ "iPad2,1"  		, "iPad2 WiFi" 					},
	    	{ "iPad2,2"  		, "iPad2 GSM" 					},
	    	{ "iPad2,3"  		, "iPad2 CDMAV" 				},
	    	{ "iPad2,4"  		, "iPad2 CDMAS" 				},
	    	{ "iPad2,5"  		, "iPad Mini WiFi" 				},
	    	{ "iPad2,6"  		, "iPad Mini WiFi + Cellular" 	},
	    	{ "iPad2,7"  		, "iPad Mini WiFi + Cellular MM"},
	    	{ "iPad3,1"  		, "iPad3 WiFi"  				},
	    	{ "iPad3,2"  		, "iPad3 CDMA"  				},
	    	{ "iPad3,3"  		, "iPad3 GSM"  					},
	    	{ "iPad3,4"  		, "iPad4 WiFi"  				},
	    	{ "iPad3,5"  		, "iPad4 GSM" 					},
	    	{ "iPad3,6"  		, "iPad4 GSM+CDMA"  			},
	    	{ "iPad4,1"  		, "iPad Air WiFi" 				},
	    	{ "iPad4,2"  		, "iPad Air Cellular" 			},
	    	{ "iPad4,4"  		, "iPad Mini Wifi Retina" 		},
	    	{ "iPad4,5"  		, "iPad Mini Cellular Retina" 	},
	    	{ "iPad4,6"  		, "iPad Mini 3 China" 			},
	    	{ "iPad5,1"  		, "iPad Mini 4 Wifi" 			},
	    	{ "iPad5,2"  		, "iPad Mini 4 LTE" 			},
	    	{ "iPad5,3"  		, "iPad Air 2 Wifi" 			},
	    	{ "iPad5,4"  		, "iPad Air 2 LTE" 				},
	    	{ "iPad6,7"  		, "iPad Pro Wifi" 				},
	    	{ "iPad6,8"  		, "iPad Pro Wifi + Cellular" 	},
		};

		public static string DeviceTypeString
		{
			get {
				string tablet = "Tablet";
				string phone = "Phone";
				HandheldType type = GetDeviceType();
				// Any value other than TABLET yields "Phone".
				return (type == HandheldType.TABLET) ? tablet : phone;
			}
		}

		public static int GetQualityIndex(QualityDetectionMode mode = QualityDetectionMode.DPI)
		{
			// The mode argument is not read; every call returns 0.
			return 0;
		}

		public static float GetDisplaySize()
		{
			float width = Screen.width;
			float height = Screen.height;
			// Example: a 1080x1920 screen has a diagonal of sqrt(1166400 + 3686400) ≈ 2202.9
			// pixels, and at 440 DPI that is about 5.0 inches.
			float pixelDiagonal = Mathf.Sqrt( Mathf.Pow(width,2) + Mathf.Pow(height,2) );
			float deviceDpi = Screen.dpi;
			// If Screen.dpi is 0, the float division yields positive infinity, which GetDeviceType
			// then classifies as a tablet.
			return pixelDiagonal / deviceDpi;
		}

		public static string GetRealDeviceName()
		{
		  string deviceName = SystemInfo.deviceModel;
		  // Matching uses the exact identifier string.
		  if(m_iOSDeviceNames.ContainsKey(deviceName))
		  {
		  	deviceName=	m_iOSDeviceNames[deviceName];
		  	Debug.Log("QualityManager: Translated device-name: " + deviceName);
		  }
		  return deviceName;
		}

		public static HandheldType GetDeviceType()
		{
		  float displaySize = GetDisplaySize();
		  HandheldType type = HandheldType.PHONE;
		  // Uses >=, so a display of exactly 5.7 inches counts as a tablet.
		  if(displaySize >= PHONE_MAX_SIZE)
		  {
		  	type = HandheldType.TABLET;
		  }
		  return type;
		}

		public static AspectRatio GetAspect(Camera camera = null)
		{
			Camera cam = camera;
			if(cam == null)
				cam = Camera.main;
		 	float ratio = cam.aspect;

		 	// 1.6 and 1.5 are matched by exact float equality, so a ratio such as 1.59 falls
		 	// through to 4:3 because it exceeds 1.3. A ratio of exactly 1.7 also gives 4:3, and
		 	// portrait ratios such as 0.5625 give UNKNOWN.
		 	if(ratio > 1.7f)
			  return AspectRatio.WIDE_16_9;
			else if(ratio == 1.6f)
			  return AspectRatio.WIDE_16_10;
			else if(ratio == 1.5f)
			  return AspectRatio.STANDARD_3_2;
			else if (ratio > 1.3f)
			  return AspectRatio.STANDARD_4_3;
			else
			  return AspectRatio.UNKNOWN;
		}

		public static bool IsWideScreen()
		{
		  float ratio = GetAspectRatio();
		  bool wide = false;

		  // Example: 1024x768 gives 1.3333, which is within 0.02 of 1.333 and so not wide;
		  // 1920x1080 gives 1.778, which is wide. Ratios below about 1.313, including portrait,
		  // leave wide false.
		  if(RoughlyApproximate(ratio, RATIO_4_3))
		  {
		    // 4:3 is NOT Wide
		    wide = false;
		  }
		  else if(ratio > RATIO_4_3)
		  {
		    // Any ratio greater than 4:3 is wide
		    wide = true;
		  }

		  return wide;
		}

		public static float GetAspectRatio()
		{
		  // The cast comes before the division; without it, 1024/768 would truncate to 1 as an
		  // integer.
		  return (float)Screen.width / Screen.height;
		}

		private static bool RoughlyApproximate(float a, float b)
		{
		  float theta = 0.02f;
		  // The comparison is strict, so a difference of exactly 0.02 does not count as
		  // approximate.
		  return (Mathf.Abs(a - b) < theta);
		}
	}
}

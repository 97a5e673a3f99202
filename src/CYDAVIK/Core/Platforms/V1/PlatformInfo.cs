/*
 * Maps Application.platform to a lowercase name: Android gives "android", the iPhone player and
 * both the macOS and Windows editors give "ios", the desktop players give "standalone", and every
 * other platform gives an empty string.
 */
namespace CYDAVIK.Core.Platforms.V1
{
	using UnityEngine;

	public class PlatformInfo : MonoBehaviour
	{
		public static string GetPlatformAsString()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return "android";
				case RuntimePlatform.IPhonePlayer:
					return "ios";
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					return "ios";
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.WindowsPlayer:
					return "standalone";
				default:
					return string.Empty;
			}
		}
	}
}

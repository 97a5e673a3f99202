/*
 * Holds the student homepage's tuning values, resource paths, localization keys and sprite names,
 * and maps each homepage button type plus market location to a prefab name and a full resource
 * path.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Utils;
using UnityEngine;

namespace CYDAVIK.StudentHomepage.V1
{
	public static class Constants
	{
		#region Homepage

		public static class Homepage
		{
			public const float HAND_ANIMATION_DELAY = 1.0f;
			public const float TAP_AND_HOLD_DURATION = 0.5f;
			public const float SWIPE_DETECTION_LENGHT = 50.0f;
			/// <summary>
			/// Button rotation is bounded to the range from -5 to 5 by these two limits.
			/// </summary>
			public const float MAXIMUM_BUTTON_ROTATION_ANGLE = 5.0f;
			public const float MINIMUM_BUTTON_ROTATION_ANGLE = -5.0f;
			public const float BUTTON_ROTATION_SPEED = 0.14f;
			public const float DISTANCE_BETWEEN_CAROUSEL_DOTS = 1.5f;
			public const int MAXIMUM_CAROUSEL_DOTS_COUNT = 10;

			public const string BASE_BUTTON_PATH = "Views/Button/StudentHomepageBaseButton";
			public const string BASE_SCROLLABLE_BUTTON_PATH = "Views/Button/StudentHomepageScrollableBaseButton";
			public const string BUTTON_PATH_PREFIX = "Views/Button/Types/StudentHomepage/";
			public const string TUTORIAL_VIEW_PATH = "Views/StudentHomepageTutorial";
			public const string BACKGROUND_US_BILLET_PATH = "Views/Button/Components/BackgroundUsBlank";
			public const string BACKGROUND_INT_BILLET_PATH = "Views/Button/Components/BackgroundIntBlank";
			public const string CHARACTER_BILLET_PATH = "Views/Button/Components/CharacterBlank";

			public const string LOCALIZATION_CONTEXT = "student_homepage";

			public const string PRE_K_CLASSROOM_BACKGROUND_SPRITE_NAME = "classroom_k_images_student_homepage";
			public const string FIRST_GRADE_CLASSROOM_BACKGROUND_SPRITE_NAME = "classroom_1_images_student_homepage";
			/// <summary>
			/// Four localization keys, the same count as each teacher sprite-name list below.
			/// </summary>
			public static List<string> ClassroomTeacherCharacterKeys = new List<string>
			{
				// keys for loc
				"TEACHER_ASIAN",
				"TEACHER_BLACK",
				"TEACHER_LATIN",
				"TEACHER_WHITE"
			};

			/// <summary>
			/// Sprite names for the pre-K classroom teachers, in the same order as the first-grade
			/// list below and differing only in the grade segment of each name.
			/// </summary>
			public static List<string> PreKClassroomCharactersSpriteNames = new List<string>
			{
				"teacher_k_asian_images_student_homepage",
				"teacher_k_black_images_student_homepage",
				"teacher_k_hispanic_images_student_homepage",
				"teacher_k_white_images_student_homepage"
			};

			public static List<string> FirstGradeClassroomCharactersSpriteNames = new List<string>
			{
				"teacher_1_asian_images_student_homepage",
				"teacher_1_black_images_student_homepage",
				"teacher_1_hispanic_images_student_homepage",
				"teacher_1_white_images_student_homepage"
			};

			/// <summary>
			/// Prepends the shared prefix to the prefab name; for example, CLASSROOM with US gives
			/// "Views/Button/Types/StudentHomepage/ClassroomUS", and when the name lookup returns
			/// null, concatenation leaves just the prefix.
			/// </summary>
			public static string GetButtonPrefabPathByTypeAndRegion(
				StudentHomepageButtonType type,
				MarketLocation location)
			{
				return BUTTON_PATH_PREFIX + GetButtonPrefabNameByButtonTypeAndRegion(type, location);
			}

			public static string GetButtonPrefabNameByButtonTypeAndRegion(
				StudentHomepageButtonType type,
				MarketLocation location)
			{
				// Region-specific buttons choose the US prefab only for MarketLocation.US and the
				// INT prefab for every other location, while Zoo, Farm, WhatsNew,
				// FeaturedActivities and Basics share one prefab across regions. An unlisted type
				// logs an error and yields null.
				switch (type)
				{
					case StudentHomepageButtonType.CLASSROOM:
						return location == MarketLocation.US ? "ClassroomUS" : "ClassroomINT";
					case StudentHomepageButtonType.MY_LEARNING_PATH:
						return location == MarketLocation.US ? "MyLearningPathUS" : "MyLearningPathINT";
					case StudentHomepageButtonType.ZOO:
						return "Zoo";
					case StudentHomepageButtonType.MAP:
						return location == MarketLocation.US ? "MapUS" : "MapINT";
					case StudentHomepageButtonType.FARM:
						return "Farm";
					case StudentHomepageButtonType.WHATSNEW:
						return "WhatsNew";
					case StudentHomepageButtonType.FEATURED_ACTIVITIES:
						return "FeaturedActivities";
					case StudentHomepageButtonType.THINGS_TO_DO:
						return location == MarketLocation.US ? "ThingsToDoUS" : "ThingsToDoINT";
					case StudentHomepageButtonType.BASICS:
						return "Basics";
					default:
						Debug.LogError("Unknown type of button/prefab");
						return null;
				}
			}
		}

		#endregion
	}
}

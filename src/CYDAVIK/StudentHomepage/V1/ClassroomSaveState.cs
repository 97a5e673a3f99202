/*
 * Remembers the last chosen classroom teacher in PlayerPrefs, calling Save after each write or
 * delete so changes reach disk at once; GetLastTeacher returns false with a null out value when no
 * teacher has been stored.
 */
using UnityEngine;

namespace CYDAVIK.StudentHomepage.V1
{
	public static class ClassroomSaveState
	{
		const string CLASSROOM_TYPE_KEY = "lastClassroomType";
		const string TEACHER_KEY = "lastClassroomTeacher";

		public static void SaveTeacher(string teacher)
		{
			PlayerPrefs.SetString(TEACHER_KEY, teacher);
			PlayerPrefs.Save();
		}

		public static void Clear()
		{
			PlayerPrefs.DeleteKey(CLASSROOM_TYPE_KEY);
			PlayerPrefs.DeleteKey(TEACHER_KEY);
			PlayerPrefs.Save();
		}

		public static bool GetLastTeacher(out string lastTeacher)
		{
			if (PlayerPrefs.HasKey(TEACHER_KEY))
			{
				lastTeacher = PlayerPrefs.GetString(TEACHER_KEY);
				return true;
			}

			lastTeacher = null;
			return false;
		}
	}
}

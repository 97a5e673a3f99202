/*
 * Stores the last classroom type, default type and last teacher in PlayerPrefs, saving to disk
 * after each write or clear. Types are kept as their int enum value. Each getter returns false
 * when its key is absent, giving PRE_K for the types and null for the teacher.
 */
using UnityEngine;

namespace CYDAVIK.Classroom.V1
{
	public static class ClassroomSaveState
	{
		private const string CLASSROOM_TYPE_KEY = "lastClassroomType";
		private const string TEACHER_KEY = "lastClassroomTeacher";
		private const string CLASSROOM_DEFAULT_TYPE_KEY = "classroomDefaultType";

		public static void SaveType(Classroom.Type classroomType)
		{
			PlayerPrefs.SetInt(CLASSROOM_TYPE_KEY, (int)classroomType);
			PlayerPrefs.Save();
		}

		public static void SaveDefaultType(Classroom.Type classroomType)
		{
			PlayerPrefs.SetInt(CLASSROOM_DEFAULT_TYPE_KEY, (int)classroomType);
			PlayerPrefs.Save();
		}

		public static void SaveTeacher(string teacher)
		{
			PlayerPrefs.SetString(TEACHER_KEY, teacher);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// ClassroomResetter calls this after a long pause, so all three keys reset together.
		/// </summary>
		public static void Clear()
		{
			PlayerPrefs.DeleteKey(CLASSROOM_TYPE_KEY);
			PlayerPrefs.DeleteKey(TEACHER_KEY);
			PlayerPrefs.DeleteKey(CLASSROOM_DEFAULT_TYPE_KEY);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The bool tells callers whether the out value came from storage or is the PRE_K fallback.
		/// </summary>
		public static bool GetLastType(out Classroom.Type lastClassroomType)
		{
			if (PlayerPrefs.HasKey(CLASSROOM_TYPE_KEY))
			{
				lastClassroomType = (Classroom.Type)PlayerPrefs.GetInt(CLASSROOM_TYPE_KEY);
				return true;
			}

			lastClassroomType = Classroom.Type.PRE_K;
			return false;
		}

		public static bool GetDefaultType(out Classroom.Type defaultClassroomType)
		{
			if (PlayerPrefs.HasKey(CLASSROOM_DEFAULT_TYPE_KEY))
			{
				defaultClassroomType = (Classroom.Type)PlayerPrefs.GetInt(CLASSROOM_DEFAULT_TYPE_KEY);
				return true;
			}
				
			defaultClassroomType = Classroom.Type.PRE_K;
			return false;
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

namespace CYDAVIK.Classroom.V1
{
	/// <summary>
	/// The classrooms a child can be in.
	/// </summary>
	public static class Classroom
	{
		/// <summary>
		/// The grades a classroom holds; saved in PlayerPrefs as its int value.
		/// </summary>
		public enum Type
		{
			PRE_K,
			FIRST_AND_SECOND_GRADE
		}
	}
}

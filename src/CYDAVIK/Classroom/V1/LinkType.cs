namespace CYDAVIK.Classroom.V1
{
	/// <summary>
	/// Where a classroom item leads: a native or Unity scene or page, or an activity group shown in
	/// the category popup.
	/// </summary>
	public enum LinkType
	{
		NATIVE,
		UNITY,
		ACTIVITY_GROUP
	}
}

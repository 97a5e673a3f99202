namespace CYDAVIK.StudentHomepage.V1
{
	/// <summary>
	/// The buttons of the student homepage; each has its prefab (Constants.Homepage).
	/// </summary>
	public enum StudentHomepageButtonType
	{
		CLASSROOM,
		MY_LEARNING_PATH,
		ZOO,
		MAP,
		FARM,
		WHATSNEW,
		FEATURED_ACTIVITIES,
		THINGS_TO_DO,
		BASICS
	}
}

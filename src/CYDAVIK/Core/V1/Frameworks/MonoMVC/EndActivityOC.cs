namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Tells the views that the activity ends.
	/// </summary>
	public class EndActivityOC : OutputCommand
	{
	}
}

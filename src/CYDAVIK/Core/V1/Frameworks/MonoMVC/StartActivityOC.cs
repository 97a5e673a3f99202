namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Tells the views that the activity starts on the document.
	/// </summary>
	public class StartActivityOC : OutputCommand
	{
		public StartActivityOC(Document document)
		{
			this.document = document;
		}

		public Document document { get; set; }
	}
}

using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Ends the activity: the views are told with EndActivityOC.
	/// </summary>
	public class EndActivityIC : InputCommand
	{
		protected override List<OutputCommand> Execute(Model model)
		{
			return new List<OutputCommand> { new EndActivityOC() };
		}
	}
}

using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Applies again the last undone command. It is invoked directly, so the history is not written a
	/// second time.
	/// </summary>
	public class RedoIC : InputCommand
	{
		protected override List<OutputCommand> Execute(Model model)
		{
			InputCommand command = model.activeDocument.StepForward();
			return command != null ? command.Invoke(model) : new List<OutputCommand>();
		}
	}
}

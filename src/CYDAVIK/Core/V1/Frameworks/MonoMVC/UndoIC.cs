using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Takes back the last command of the document's history; with nothing to undo nothing changes.
	/// </summary>
	public class UndoIC : InputCommand
	{
		protected override List<OutputCommand> Execute(Model model)
		{
			InputCommand command = model.activeDocument.StepBack();
			return command != null ? command.Revoke(model) : new List<OutputCommand>();
		}
	}
}

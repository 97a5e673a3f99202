using System;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// The state that input commands change. Facade hands every command to EvaluateInputCommand.
	/// </summary>
	public class Model
	{
		public Document activeDocument { get; set; }

		public virtual List<OutputCommand> EvaluateInputCommand(InputCommand command)
		{
			return command.Invoke(this);
		}

		public virtual List<OutputCommand> GetStartModelCommands()
		{
			return new List<OutputCommand>();
		}

		public virtual List<OutputCommand> GetStartDocumentCommands()
		{
			return new List<OutputCommand>();
		}

		public virtual Type GetRecomendedDocumentType()
		{
			return typeof(Document);
		}
	}
}

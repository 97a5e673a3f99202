using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// A change asked of the model. Execute applies it and returns the output commands that tell the
	/// views about it; UnExecute takes it back when it is undone.
	/// </summary>
	public abstract class InputCommand : SerializableObject
	{
		public List<OutputCommand> Invoke(Model model)
		{
			return Execute(model);
		}

		public List<OutputCommand> Revoke(Model model)
		{
			return UnExecute(model);
		}

		protected abstract List<OutputCommand> Execute(Model model);

		protected virtual List<OutputCommand> UnExecute(Model model)
		{
			return new List<OutputCommand>();
		}
	}
}

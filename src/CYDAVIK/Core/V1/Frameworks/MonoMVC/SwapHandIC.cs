using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Switches the views between right- and left-handed use.
	/// </summary>
	public class SwapHandIC : InputCommand
	{
		public SwapHandIC(bool isLeftHand)
		{
			this.isLeftHand = isLeftHand;
		}

		public bool isLeftHand { get; set; }

		protected override List<OutputCommand> Execute(Model model)
		{
			return new List<OutputCommand> { new SwapHandOC(isLeftHand) };
		}
	}
}

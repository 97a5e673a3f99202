namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Tells the views which hand is used; without an argument it is the right hand.
	/// </summary>
	public class SwapHandOC : OutputCommand
	{
		public SwapHandOC()
		{
		}

		public SwapHandOC(bool isLeftHand)
		{
			this.isLeftHand = isLeftHand;
		}

		public bool isLeftHand { get; set; }
	}
}

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// A message from the model to the views. Execute and every listener's HandleOC return how long
	/// the command plays, in seconds.
	/// </summary>
	public abstract class OutputCommand : SerializableObject
	{
		public OutputCommand()
		{
		}

		public OutputCommand(int tick)
		{
			this.tick = tick;
		}

		public int tick { get; set; }

		public float Invoke(View view)
		{
			return Execute(view);
		}

		protected virtual float Execute(View view)
		{
			return 0f;
		}
	}
}

using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// The entry of the command framework: Run gives an input command to the model and plays the
	/// output commands it returns on the View. Before any model exists a command runs on none.
	/// </summary>
	public class Facade
	{
		private static readonly Facade m_instance = new Facade();

		private readonly View m_view = new View();

		public static Facade instance
		{
			get { return m_instance; }
		}

		/// <summary>
		/// Set by the command that creates a new model.
		/// </summary>
		public Model model { get; set; }

		public View view
		{
			get { return m_view; }
		}

		/// <summary>
		/// When the command put in a new document, every DrawingViewBuilder builds its views before the
		/// output plays, since the layer commands go to those views.
		/// </summary>
		public void Run(InputCommand command)
		{
			Document oldDocument = model != null ? model.activeDocument : null;
			List<OutputCommand> output = model != null ? model.EvaluateInputCommand(command) : command.Invoke(null);

			Document newDocument = model != null ? model.activeDocument : null;
			if (newDocument != null && newDocument != oldDocument)
			{
				foreach (DrawingViewBuilder builder in UnityEngine.Object.FindObjectsOfType<DrawingViewBuilder>())
				{
					builder.BuildNewDocument(newDocument);
				}
			}

			m_view.Play(output);
		}
	}
}

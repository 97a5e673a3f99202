/*
 * Replaces the current model with a new FreeDrawModel and ignores the old one. It initialises the
 * new model through the drawing base class and returns that model's start commands.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.DalneTia.Activities.V1;

namespace CYDAVIK.Art.V1.FreeDraw {

	public class FreeDrawCreateNewModelIC : CreateNewDrawingModelArtToolboxIC
	{
		public FreeDrawCreateNewModelIC() {}

		protected override List<OutputCommand> Execute(Model oldModel)
		{
			FreeDrawModel model = new FreeDrawModel();
			InitDrawingModel(model);

			return model.GetStartModelCommands();
		}
	}
}

/*
 * The FreeDraw model. It records layer-texture updates in the document history and then runs every
 * input command against itself. It also produces the fixed sequence of commands that put a new
 * document into its starting state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawModel : DrawingModel
	{
		private const int TOOL_CONTAINER_ID_NORMAL = 0;
		private const int FOREGROUND_COLOR_ID = 0;
		private const int PENCIL_ID = 0;

		private bool IsCommandForHistory(InputCommand command)
		{
			return command is UpdateLayerTextureIC;
		}

		public override List<OutputCommand> EvaluateInputCommand(InputCommand command)
		{
			// Any UpdateLayerTextureIC, including FreeDrawEndDrawingIC, is added to history before
			// it runs; every other command runs without being recorded.
			if (IsCommandForHistory(command))
			{
				activeDocument.AddCommandToHistory(command);
			}

			return command.Invoke(this);
		}

		#region GetStartFunctions

		public override List<OutputCommand> GetStartDocumentCommands()
		{
			List<OutputCommand> result = new List<OutputCommand>();

			// The active document must be a FreeDrawDocument, or the next lines throw on a null
			// reference.
			FreeDrawDocument doc = activeDocument as FreeDrawDocument;

			result.Add(new SwapHandOC());
			result.Add(new UpdateLayersListOC(doc.selectedLayerId, doc.layers));

			// Select first tool for drawing initially
			result.AddRange(new SelectToolContainerIC(TOOL_CONTAINER_ID_NORMAL).Invoke(this));
			result.AddRange(new SelectToolIC(PENCIL_ID).Invoke(this));
			result.AddRange(new SelectColorIC(FOREGROUND_COLOR_ID, Color.red).Invoke(this));

			// All layers are made visible. History is then cleared, so the setup done here leaves
			// nothing to undo.
			foreach (Layer layer in doc.layers.children.Values) {
				layer.isHided = false;
			}

			// Clear history for document initially
			result.AddRange(new ClearHistoryIC().Invoke(this));

			result.AddRange(new SelectLayerIC(int.MaxValue).Invoke(this));

			result.AddRange(new SelectDrawingModeIC(DrawingMode.NORMAL).Invoke(this));

			return result;
		}

		public override Type GetRecomendedDocumentType()
		{
			return typeof(FreeDrawDocument); 
		}
		#endregion
	}
}

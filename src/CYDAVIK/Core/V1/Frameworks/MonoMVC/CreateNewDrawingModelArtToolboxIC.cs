using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Doodle;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Base of the commands that start a drawing model for the art toolbox: InitDrawingModel gives the
	/// model its tool containers and makes it the Facade's model.
	/// </summary>
	public abstract class CreateNewDrawingModelArtToolboxIC : InputCommand
	{
		private const int TOOL_CONTAINER_ID_NORMAL = 0;

		// The grain the textured brush paints through.
		private const string TEXTURED_BRUSH_MASK = "ToolMasks/TexturedBrush";

		protected void InitDrawingModel(DrawingModel model)
		{
			model.toolContainers.Add(new ToolContainer(TOOL_CONTAINER_ID_NORMAL, CreateNormalTools()));

			Facade.instance.model = model;
		}

		/// <summary>
		/// The tools of CYDAVIK.Core.V1.Doodle with their sizes; the index is the tool id, so the pencil
		/// is 0.
		/// </summary>
		private static List<Tool> CreateNormalTools()
		{
			return new List<Tool>
			{
				new PencilTool(0, 1),
				new PencilWithMasking(1, 2, 1f, false),
				new CircleBrushTool(2, 8, 0.8f, false),
				new CircleBrushTexturedTool(3, 8, 1f, Resources.Load<Texture2D>(TEXTURED_BRUSH_MASK)),
				new BrushWithMasking(4, 8, 1f, false),
				new CrayonWithMasking(5, 6, 1f, false),
				new FeltTipWithMasking(6, 5, 1f, false),
				new EraserTool(7, 12),
				new EraserWithMasking(8, 12),
				new EraserFillTool(9, Color.white),
				new BucketTool(10, true, 0),
				new DropperTool(11, 1),
				new LineTool(12, 4),
				new DashLineTool(13, 4, 1f, 12f, 8f),
				new DotLineTool(14, 3, 1f, 1f, 9f),
				new RectTool(15, 3),
				new CircleTool(16, 4, false, false, 36),
				new RombTool(17, 4, 0f, false, false),
				new NgoneTool(18, 4, Mathf.PI / 2f, false, false, 5),
				new FreePoligoneShapeTool(19, 4, 0f, false, false)
			};
		}
	}
}

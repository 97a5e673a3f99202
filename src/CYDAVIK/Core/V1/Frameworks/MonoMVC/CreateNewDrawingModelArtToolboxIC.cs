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

		// The tool classes of CYDAVIK.Core.V1.Doodle; the index is the tool id, so the pencil is 0.
		private static readonly string[] NORMAL_TOOLS =
		{
			"PencilTool", "PencilWithMasking", "CircleBrushTool", "CircleBrushTexturedTool", "BrushWithMasking",
			"CrayonWithMasking", "FeltTipWithMasking", "EraserTool", "EraserWithMasking", "EraserFillTool",
			"BucketTool", "DropperTool", "LineTool", "DashLineTool", "DotLineTool",
			"RectTool", "CircleTool", "RombTool", "NgoneTool", "FreePoligoneShapeTool"
		};

		protected void InitDrawingModel(DrawingModel model)
		{
			model.toolContainers.Add(new ToolContainer(TOOL_CONTAINER_ID_NORMAL, NORMAL_TOOLS));

			Facade.instance.model = model;
		}
	}
}

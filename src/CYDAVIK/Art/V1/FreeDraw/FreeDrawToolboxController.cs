/*
 * Builds and configures the art toolbox when the activity starts. It creates the toolbox under a
 * serialized parent and sets which button groups and drawing modes each tool offers. It then
 * initialises the toolbox and points the active tool view at the activity camera.
 */
using UnityEngine;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.DalneTia.Activities.V1;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawToolboxController : MonoBehaviour, IMonoListener<StartActivityOC>
	{
		[SerializeField]
		private GameObject m_parentToolbox;

		public float HandleOC(StartActivityOC command)
		{
			InitArtToolbox ();
			return 0.0f;
		}

		#region load artToolBox
		private void InitArtToolbox()
		{
			// A new toolbox is created on each StartActivityOC that this component handles.
			var toolBox = ArtToolBox.Create(m_parentToolbox.transform);

			toolBox.InitToolModes (
				containerToolButtonsModes: true,
				containerStampButtonsModes: false,
				containerUndoButtonModes: true,
				containerRedoButtonModes: true
			);
			toolBox.SetDrawingModeForDrawTool(normal: false, zero: true, persist: false);
			toolBox.SetDrawingModeForTextTool(normal: false, zero: false, persist: false);
			toolBox.SetDrawingModeForLineTool(normal: false, zero: true, persist: false);
			toolBox.SetDrawingModeForShapeTool(normal: false, zero: true, persist: false);

			toolBox.doneButtonEnable = true;
			toolBox.isTapOnCenterOfTool = false;
			// Initialize is called after all mode and flag settings have been applied.
			toolBox.Initialize();

			// The activity camera must exist by now; ActivityCameraController.Find supplies the
			// camera used by the active tool view.
			ActiveToolView.instance.SetCamera(ActivityCameraController.Find().getCamera);
		}
		#endregion
	}
}

/*
 * Moves and scales the drawing canvas when a FreeDrawScaleAndPositionOC arrives. From Awake until
 * then, the canvas is hidden by pushing it back along z rather than by deactivating it. Handling
 * the command shifts the panel left to clear the toolbox and scales this object by the scene
 * controller's fit coefficient. At the end of that frame it restores the original z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.ArtActivities.UI;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawScaleAndPosition : MonoBehaviour, IMonoListener<FreeDrawScaleAndPositionOC> {

		[SerializeField]
		private GameObject m_scaleAndPositionPanel;

		const float INVISIBLE_POSITION_Z = 150.0f;
		
		float m_defaultPositionZ;
		
		private void Awake()
		{
			// The starting z is saved before hiding, because the hidden state overwrites z with
			// INVISIBLE_POSITION_Z.
			m_defaultPositionZ = this.gameObject.transform.localPosition.z;
			setCanvasVisibility (false);
		}

		public virtual float HandleOC(FreeDrawScaleAndPositionOC command)
		{
			SetScaleAndPosition ();
			setCanvasVisibility (true);

			return 0.0f;
		}

		private void SetScaleAndPosition()
		{
			// Example: with a toolbox 200 wide, the nudge is 100 - 32 = 68, so a panel at anchored
			// x 0 moves to -68. Each handled command subtracts the nudge again.
			float nudgePositionRight = ArtToolBox.GetWidth () / 2.0f - FreeDrawSceneController.PICTURE_OFFSET_X;
			RectTransform rectTransform = m_scaleAndPositionPanel.GetComponent<RectTransform> ();
			
			Vector2 anchoredPosition = rectTransform.anchoredPosition;

			float newPositionX = anchoredPosition.x - nudgePositionRight;
			float newPositionY = anchoredPosition.y;
			
			Vector2 newPosition = new Vector2(newPositionX, newPositionY);
			
			rectTransform.anchoredPosition = newPosition;

			// maxSizeCoef is set when CreateModelAndDocument runs, so
			// FreeDrawSceneController.instance must exist and must have computed it before this
			// command arrives.
			Vector3 localScale = new Vector3(FreeDrawSceneController.instance.maxSizeCoef, FreeDrawSceneController.instance.maxSizeCoef, 1.0f);
			this.gameObject.transform.localScale = localScale;
		}

		private void setCanvasVisibility(bool isVisible)
		{
			Vector3 newPosition = Vector3.zero;
			if (isVisible) {

				Vector3 localPosition = this.gameObject.transform.localPosition;
				newPosition = new Vector3 (localPosition.x, this.gameObject.transform.localPosition.y, m_defaultPositionZ);
				// Showing waits for the end of the frame, but hiding is immediate; a hide in the
				// same frame is overridden when the coroutine runs.
				StartCoroutine (SetCanvasVisible (newPosition));
			} else {
				Vector3 localPosition = this.gameObject.transform.localPosition;
				newPosition = new Vector3 (localPosition.x, this.gameObject.transform.localPosition.y, INVISIBLE_POSITION_Z);
				this.gameObject.transform.localPosition = newPosition;
			}
		}

		private IEnumerator SetCanvasVisible(Vector3 position) { 
			yield return new WaitForEndOfFrame();
			this.gameObject.transform.localPosition = position;
		}
	}
}

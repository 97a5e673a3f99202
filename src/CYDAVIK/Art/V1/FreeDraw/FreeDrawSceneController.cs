/*
 * Scene-side controller for FreeDraw, reachable through a static instance. CreateModelAndDocument
 * sizes the document from the user texture or a default size, and it computes how much the canvas
 * must scale to fit beside the toolbox and back button. It then creates the model and the document
 * through the facade and announces that the activity is starting. It re-enables the toolbox's done
 * button after every finished stroke.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine.UI;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawSceneController : DrawingSceneController, IMonoListener<FreeDrawEndDrawingOC>
	{
		/// <summary>
		/// Also used by FreeDrawScaleAndPosition when it computes how far to shift the canvas.
		/// </summary>
		public const float PICTURE_OFFSET_X = 32.0f; 
		public const float PICTURE_OFFSET_Y = 30.0f; 

		private const float DRAW_SIZE_WIDTH = 533;
		private const float DRAW_SIZE_HEIGHT = 457;

		[HideInInspector]
		public bool createTestMVCInstance = false;

		[HideInInspector]
		public bool emulateSmartphone = false;

		static FreeDrawSceneController m_instance = null;

		[SerializeField]
		private Image m_endDialogBlocker;

		private float m_maxSizeCoef = 1.0f;

		public float maxSizeCoef
		{
			get {
				return m_maxSizeCoef;
			}
		}
		
		public static FreeDrawSceneController instance {
			get { return m_instance; }
		}

		void Awake() {
			// Each Awake overwrites the static instance, so with several controllers the last one
			// awoken wins.
			m_instance = this;

			Init();
		}
		
		public override void Init() {
			base.Init();
		}
		
		void Start() {
			if (createTestMVCInstance) {
				CreateModelAndDocument();
			}
		}

		public void SetEndDialogBlocker(bool active)
		{
			// A missing blocker reference only logs an error; nothing else changes.
			if (m_endDialogBlocker != null) {
				m_endDialogBlocker.gameObject.SetActive(active);
			} else {
				Debug.LogError("endDialogBlocker was not found");
			}
		}
		
		public void CreateModelAndDocument(Texture2D userArtTexture = null) {
			Vector2 size = GetDrawingSurfaceAspectSize(userArtTexture);

			// The model command runs first, because the document command assigns the new document
			// to whichever model is active.
			Facade.instance.Run(new FreeDrawCreateNewModelIC());
			Facade.instance.Run(new FreeDrawCreateNewDocumentIC(size, userArtTexture));

			Transmitter.instance.Send(new ArtActivityStartingSC());
		}

		private Vector2 GetDrawingSurfaceAspectSize(Texture2D userArtTexture) 
		{
			Vector2 docSize = Vector2.zero;
			if (userArtTexture == null) {
				docSize = new Vector2(DRAW_SIZE_WIDTH, DRAW_SIZE_HEIGHT);
			} else {
				docSize = new Vector2(userArtTexture.width, userArtTexture.height);
			}

			// Requires a child named BackButton under the UI layer; its width is used as the
			// margin on both axes.
			Transform panelBackButton = CYDAVIK.Core.V1.UI.UILayer.Find().transform.FindChild("BackButton");
			RectTransform rectTransformBackButton = panelBackButton.GetComponent<RectTransform>();

			float buttonSize = rectTransformBackButton.sizeDelta.x;

			RectTransform rectTransform = CYDAVIK.Core.V1.UI.UILayer.Find().gameObject.GetComponent<RectTransform>();

			float sceneHeight = rectTransform.sizeDelta.y;
			float sceneWidth = rectTransform.sizeDelta.x;

			float newWidth = sceneWidth - CYDAVIK.ArtActivities.UI.ArtToolBox.GetWidth() - buttonSize;
			float newHeight = sceneHeight - buttonSize;

			float x_koeff = newWidth / docSize.x;
			float y_koeff = newHeight / docSize.y;

			// Example: a 1024x768 scene, a toolbox 200 wide and a 64 button leave 760x704. With no
			// texture (533x457) that gives 760/533 = 1.426 and 704/457 = 1.540, so the coefficient
			// is 1.426. The returned size itself is not scaled.
			m_maxSizeCoef = Mathf.Min(x_koeff, y_koeff);

			return docSize;
		}

		/// <summary>
		/// Overrides the base handler without calling it, so ending the activity does nothing here.
		/// </summary>
		public override float HandleOC(EndActivityOC command) 
		{
			return 0.0f;
		}

		#region IMonoListener implementation
		
		public float HandleOC(FreeDrawEndDrawingOC command)
		{
			// Runs after every stroke that produced a texture, so the done button is enabled once
			// something has been drawn.
			ArtToolBox.Find().doneButtonEnable = true;
			return 0.0f;
		}


		#endregion

		void OnEndActivityRequestComplete(CYDAVIKWebServicesResponse<EndArtActivityPayload> apiResponse) {}
	}
}

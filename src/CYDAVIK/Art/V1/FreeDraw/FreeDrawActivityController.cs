/*
 * Starts the FreeDraw activity, fetches the optional user artwork, and then builds the drawing UI.
 * OnActivityStarting asks the bundle loader for the shared bundles plus the FreeDraw UI bundle. On
 * success it sets up tool masks and sends the web request for the user-art payload. A successful
 * payload triggers the audio setup and a download of the background texture. Every non-error path
 * ends in Initialize. Initialize instantiates the UI prefab and, one frame later, hands the
 * texture (null when there is none) to the FreeDrawSceneController found under that UI root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.Activities.V1;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawActivityController : ActivityControllerBase
	{
		const string MAIN_PREFAB_NAME = "FreeDrawUI";
		const string BUNDLE_ID = "freedrawui";

		/// <summary>
		/// Stays null until a successful payload response arrives; FreeDrawAudioController reads it
		/// through Find when the activity starts.
		/// </summary>
		public StartPaintingActivityPayload artsPayload
		{
			get
			{
				return m_artsPayload;
			}
		}

		/// <summary>
		/// SetParent with one argument keeps the world position, so the new object is not moved
		/// into the parent's local space.
		/// </summary>
		public static FreeDrawActivityController Create(Transform parent) 
		{
			GameObject go = new GameObject(typeof(FreeDrawActivityController).ToString());
			FreeDrawActivityController activityController = go.AddComponent<FreeDrawActivityController>();
			go.transform.SetParent(parent);

			return activityController;
		}

		/// <summary>
		/// Returns an instance found in the scene; when there is none it logs an error and returns
		/// null, so callers must handle null.
		/// </summary>
		public static FreeDrawActivityController Find()
		{
			FreeDrawActivityController activitiesController = GameObject.FindObjectOfType<FreeDrawActivityController>();

			if(activitiesController == null)
			{
				Debug.LogError("Can't find instance of FreeDrawActivityController!");
			}

			return activitiesController;
		}

		public override void OnActivityStarting(Dictionary<string, string> activityStartParameters)
		{
			base.OnActivityStarting(activityStartParameters);
			
			Input.multiTouchEnabled = false;

			// define which kind of bundles would be loaded
			this.m_bundlesMask = BundleType.ArtToolbox | BundleType.Background | BundleType.EndDialog | BundleType.ToolMasks;
			
			List<BundleLoadRequest> requests = GetCommonRequests();
			requests.Add(new BundleLoadRequest(BUNDLE_ID, m_bundleVariant));

			ActivityBundleLoader.Instance.LoadBundles(requests, OnBundlesLoadComplete);
		}

		void OnBundlesLoadComplete(ActivityBundleLoader.DownloadStatus downloadStatus) 
		{
			// if bundle was not downloaded - show the error
			if(downloadStatus == ActivityBundleLoader.DownloadStatus.DownloadFailed) {
				OnErrorOccured("BundleDownloadFailed");
				return;
			}

			// Tool masks are set up before the payload request goes out, so they exist before any
			// path reaches Initialize and builds the UI.
			InitializeToolMasksController();

			GetUserArtPayload();
		}

		private void Initialize()
		{
			CreateRootUI();
		}

		IEnumerator PostInitialize() {
			// We have to wait a fe frmes to make sure that DrawingScene has initiailized and instantiated in Awake
			yield return null;

			// Indexing [0] requires at least one FreeDrawSceneController under the instantiated UI
			// root; with none, this throws IndexOutOfRangeException.
			m_uiLayerRootObject.GetComponentsInChildren<FreeDrawSceneController>()[0].CreateModelAndDocument(m_userArtTexture);
		}

		void CreateRootUI()
		{
			GameObject uiLayerRootPrefab = null;
			
			// Resources.Load returns null when no prefab has this name, and Instantiate then
			// throws, so the prefab must sit in a Resources folder.
			uiLayerRootPrefab = Resources.Load<GameObject>(MAIN_PREFAB_NAME);
			m_uiLayerRootObject = UnityEngine.Object.Instantiate(uiLayerRootPrefab);

			ActivityCameraController.Find().InitializeUILayerCanvas();
			
			// Initialize CanvasScaler for automatic UI scaling according to device screen dimenstions
			CanvasScalerInitialization.Init(m_uiLayerRootObject);

			m_deviceType = CYDAVIK.Core.V1.Settings.QualityManager.GetDeviceType();

			// The coroutine runs on this controller, so destroying the controller before the next
			// frame stops it, and no model or document is created.
			StartCoroutine(PostInitialize());
		}

		void GetUserArtPayload()
		{
			// trim incoming string for compatibility with new add-on loading
			if (m_navigateParameters != null && m_navigateParameters.ContainsKey ("file")) {
				string url_to_load = m_navigateParameters ["file"];
				if (url_to_load.Contains ("userart")) {
					// Adding 7 skips the word itself; for example, for "a/userart/x.png" IndexOf
					// returns 2, the substring starts at 9, and the result is "/x.png".
					url_to_load = url_to_load.Substring (url_to_load.IndexOf ("userart") + 7);
					Debug.Log ("Trimming userart from url: " + url_to_load);
				}
				
				// The value is stored under imgurl in the same dictionary that is passed to the
				// web request below, so the request sees the trimmed path.
				m_navigateParameters ["imgurl"] = url_to_load;
			}

			m_apiHandler.StartFreeDrawFromUserArt<CYDAVIKWebServicesResponse<StartPaintingActivityPayload>>(
				m_navigateParameters, 
				OnUserArtPayloadReceived
				);
		}

		/// <summary>
		/// A null response starts the activity with a blank canvas, and an unsuccessful one reports
		/// an error and stops. A successful one stores the payload, sets up audio, and continues to
		/// the texture download.
		/// </summary>
		void OnUserArtPayloadReceived(CYDAVIKWebServicesResponse<StartPaintingActivityPayload> userArtPayload)
		{
			if (userArtPayload == null) {
				Initialize();
			} else {
				if (!userArtPayload.m_success) {
	                OnErrorOccured("Payload reasponse failed");
					return;
	            }

				m_artsPayload = userArtPayload.m_payload;

	            InitializeAudio(m_artsPayload.m_engineInfo.m_contentInfo.m_backgroundMusicPaths, false);
				
				if(userArtPayload.m_success){
					DownloadUserArtTexture();
				}else{
					Initialize();
				}
			}
		}

		void DownloadUserArtTexture()
		{
			// When the payload has no background image path there is nothing to download, and the
			// activity starts blank.
			if(m_artsPayload.m_engineInfo.m_contentInfo.m_backgroundImagePath == string.Empty)
			{
				Initialize();
				return;
			}
			
			// The payload path is relative and is appended to the domain that the web client
			// bridge returns for the userart_root_url key.
			string path = WebClientBridge.Instance.GetDomainWithKey ("userart_root_url") + m_artsPayload.m_engineInfo.m_contentInfo.m_backgroundImagePath;

			StartCoroutine (DownloadUserTextureByUrl (path, OnUserTextureReceived));
		}

		void OnUserTextureReceived()
		{
			Initialize();
		}

		/// <summary>
		/// Starts Initialize through the callback after the request finishes; a failed download
		/// leaves no texture, so the activity starts blank.
		/// </summary>
		private IEnumerator DownloadUserTextureByUrl(string url, Action callback)
		{
			WWW www = new WWW(url);
			
			yield return www;

			// On any download error the texture stays null, and CreateModelAndDocument then falls
			// back to the default drawing size.
			m_userArtTexture = www.error == null ? www.texture : null;
			www.Dispose();

			callback ();
		}

		GameObject m_uiLayerRootObject = null;
		Transform m_uiParent = null;
		StartPaintingActivityPayload m_artsPayload = null;
		Texture2D m_userArtTexture = null;
	}
}

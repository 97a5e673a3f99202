using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using CYDAVIK.Core.V1.UI;

namespace CYDAVIK.Puzzles.V1.UI
{
    /// <summary>
    /// Simple game over dialog used when the user completed the jigsaw.
    /// </summary>
    public class GameOverModal: Modal
    {
		/// <summary>
		/// This is a requirement of CYDAVIK, the prefab name needs to be determined and match PREFAB_NAME
		/// </summary>
		public static readonly string 	PREFAB_NAME 	= "GameOverModal";

		/// <summary>
		/// This is a requirement of CYDAVIK, this allows the modal prefab to be set from within the modal controller
		/// </summary>
		public class GameOverParameters : Modal.Parameters
		{
			public string m_prefabName;
			public AudioClip m_audioClip;
		}
		
		[SerializeField]
		protected AudioSource m_audio;
		
		/// <summary>
		/// This is a requirement of CYDAVIK, the parameter needs to be instantiated as Parameters which derives from
		/// Modal.Parameters in this case.
		/// </summary>
		public static GameOverModal Create( UILayer uiLayer, System.Object parameters )
		{
            // parameters must be a GameOverParameters; null or any other type throws on the next
            // line.
            var param		        = parameters as GameOverParameters;
			// An empty name falls back to PREFAB_NAME, and the result is written back into the
			// caller's parameters.
			param.m_prefabName		= !string.IsNullOrEmpty( param.m_prefabName ) ? param.m_prefabName : PREFAB_NAME;
			var obj 				= Instantiate( Resources.Load( param.m_prefabName ) ) as GameObject;
			var modal 				= obj.GetComponent<GameOverModal>();
			
			obj.transform.SetParent( uiLayer.modalCanvas.transform , false);
			
			// The clip starts playing at creation, while the modal is still hidden.
			if ( param.m_audioClip != null )
			{
				modal.m_audio.GetComponent<AudioSource>().clip = param.m_audioClip;
				modal.m_audio.GetComponent<AudioSource>().Play();
			}
			
			modal.Hide();
			
			return modal;
		}

		/// <summary>
		/// Overridden with an empty body so the native back button has no effect on this dialog.
		/// </summary>
		public override void HandleNativeBackButtonPressed ()
		{
			// do nothing
        }
    }
}

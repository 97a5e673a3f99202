using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.Events;

using System;

using DG.Tweening;

using CYDAVIK.Core.V1.UI;

using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Settings;

namespace CYDAVIK.Puzzles.V1.UI
{
    /// <summary>
    /// FirstTimeModal is the modal which is showing when the Main Scene is loading and
    /// the user is playing for the first time. It's describing how to interact with the Puzzle Game, it's constructed with the FirstTimeModal.Parameters.
    /// </summary>
    public class FirstTimeModal: Modal
    {
		/// <summary>
		/// This is a requirement of CYDAVIK, the prefab name needs to be determined and match PREFAB_NAME
		/// </summary>
		public static readonly string PREFAB_NAME 	= "FirstTimeModal";

        /// <summary>
        /// Always returns true, so the modal is shown every time.
        /// </summary>
        public static bool NeedsToShow()
        {
            return true;
        }

        #region FIELDS
        #endregion
        #region METHODS
		protected override void OnAcceptButton ()
		{
			base.OnAcceptButton();
        }
        
		/// <summary>
		/// Parameters to configure the First Time Modal before being shown.
		/// </summary>
        public class Parameters
		{
			public string 				m_title;
			public string 				m_message;
			public Action				m_acceptCallback;
		}
		/// <summary>
		/// This is a requirement of CYDAVIK, the parameter needs to be instantiated as Parameters.
		/// </summary>
		public static FirstTimeModal Create( UILayer uiLayer, System.Object parameters = null )
		{
			// The prefab must sit in a Resources folder under PREFAB_NAME and carry a
			// FirstTimeModal component.
			var obj 				= Instantiate( Resources.Load( PREFAB_NAME ) ) as GameObject;
			var modal 				= obj.GetComponent<FirstTimeModal>();
			
			obj.transform.SetParent( uiLayer.modalCanvas.transform , false);
		
			// Accept is wired here in code, so also wiring it in the prefab would call it twice.
			modal.m_acceptButton.onClick.AddListener( modal.OnAcceptButton );
			
			if ( parameters != null )
			{
				// A non-null argument must be a Parameters instance, or param is null and the next
				// line throws.
				var param = parameters as Parameters;
				
				// An empty title or message keeps the prefab's own text.
				if ( !string.IsNullOrEmpty( param.m_title ) )
				{
					modal.m_title.text = param.m_title;
				}
				
				if ( !string.IsNullOrEmpty( param.m_message ) )
				{
					modal.m_message.text = param.m_message;
				}
				
				if ( param.m_acceptCallback != null )
				{
					modal.Accept = param.m_acceptCallback;
				}
			}
			
			// Created hidden; the caller decides when to Show.
			modal.Hide();
			
			return modal;
		}
		
		
		public override void Show()
		{
			m_canvasGroup.alpha 					= 1;
			
			// Grows from nothing to full size over one second; z stays at 1.
			this.gameObject.transform.localScale 	= new Vector3( 0, 0, 1 );
			this.gameObject.transform.DOScale( new Vector3(1,1,1), 1.0f );
		}
		
		public override void Close()
		{
			// base.Close runs only after the one-second shrink completes.
			this.gameObject.transform.DOScale( new Vector3(0,0,1), 1.0f ).OnComplete( base.Close );
		}
		#endregion
    }
}

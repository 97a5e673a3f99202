/*
 * Base component for choosing a level through a view and confirming the choice in a modal. Start
 * finds the UI layer and the GameController, builds the view, links the toolbox header button to
 * it and subscribes SelectLevel to the view's button presses. SelectLevel stores the candidate
 * level and opens a confirmation modal. Accepting the modal commits the level and raises
 * OnLevelAccept, while cancelling restores the view's selection. A ticket machine Show command
 * hides the view. Start must run before the currentLevel setter, RequestShow or HideOnEnd, because
 * they use m_view.
 */
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.TicketMachine;
using CYDAVIK.Core.V1.UI;

using CYDAVIK.Puzzles.V1.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1
{
	public abstract class LevelSelector : MonoBehaviour, ISynapseListener<TicketMachineShowModeChanged>
	{
		#region PROPERTIES
		protected const string CONTAINER_NAME = "LevelSelector";
		/// <summary>
		/// Filled with the level number, so level 3 gives "Level 3".
		/// </summary>
		protected const string LEVEL_SELECT_TITLE = "Level {0}";
		protected const string LEVEL_SELECT_MESSAGE = "Is this the level you want to play?";
		
		[SerializeField] protected UILayer			m_uiLayer;
		
		protected LevelSelectorView					m_view;
		protected GameController					m_gameController;
		protected LevelSelectModal					m_modal;
		
		/// <summary>
		/// Levels are 1-based. m_selectedLevel holds the level awaiting confirmation, and
		/// m_currentLevel the last one accepted.
		/// </summary>
		protected int								m_selectedLevel		= 1;
		protected int								m_currentLevel		= 1;
		
		/// <summary>
		/// One parameter object is reused; each SelectLevel call overwrites its fields.
		/// </summary>
		protected LevelSelectModal.LevelSelectParameters	m_parameters = new LevelSelectModal.LevelSelectParameters();
		
		/// <summary>
		/// Holds the committed level as it was before the most recent accept.
		/// </summary>
		protected int								m_previousLevel		= 1;
		#endregion
		
		#region EVENTS
		public delegate void OnLevelDelegate( int level );
		
		/// <summary>
		/// Occurs when on level select.
		/// </summary>
		public event OnLevelDelegate OnLevelSelect;
		/// <summary>
		/// Occurs when on level accept.
		/// </summary>
		public event OnLevelDelegate OnLevelAccept;
		
		/// <summary>
		/// Raises the event on select event.
		/// </summary>
		/// <param name="level">Level.</param>
		protected virtual void RaiseEvent_OnLevelSelect( int level )
		{
			if ( this.OnLevelSelect != null )
			{
				this.OnLevelSelect( level );
			}
		}
		
		/// <summary>
		/// Raises the event on accept event.
		/// </summary>
		/// <param name="level">Level.</param>
		protected virtual void RaiseEvent_OnLevelAccept( int level )
		{
			if ( this.OnLevelAccept != null )
			{
				this.OnLevelAccept( level );
			}
		}
		
		#endregion
		
		#region GETTERS/SETTERS
		/// <summary>
		/// Gets or sets the current level.
		/// </summary>
		/// <value>The current level.</value>
		public int currentLevel 
		{ 
			get
			{
				return m_currentLevel;
			}

			set
			{
				m_currentLevel = value;
				// Uses m_view, so this setter fails if it is called before Start has created the
				// view.
				m_view.UpdateNextLevel ( m_currentLevel );
			}
		}
		#endregion	
		
		#region UNITY CALLBACKS
		/// <summary>
		/// Raises the start event.
		/// </summary>
		protected virtual void Start()
		{
			// A serialized layer takes priority; the lookup is only a fallback.
			if ( m_uiLayer == null )
			{
				m_uiLayer = UILayer.Find();
			}
			
			// The GameController is found by object name, and the next line needs that object to
			// exist.
			var container = GameObject.Find( GameController.CONTAINER_NAME );
			
			m_gameController = container.GetComponent<GameController>();
			
			m_view = LevelSelectorView.Create( m_gameController.uiParent );
			// HideOnEnd removes this same listener.
			ToolBox.Find().headerButton.onClick.AddListener ( m_view.Show );
			m_view.SetLevels( m_gameController.levels );
			
			m_view.PressLevelButton += SelectLevel;
		}
		#endregion
		
		#region PRIVATE METHODS
		/// <summary>
		/// Selects the level.
		/// </summary>
		/// <param name="level">Level.</param>
		protected virtual void SelectLevel( int level )
		{
			if ( m_uiLayer == null )
			{
				m_uiLayer = UILayer.Find();
			}
			
			// Raised before m_selectedLevel changes, so handlers still see the previous candidate
			// in that field.
			RaiseEvent_OnLevelSelect( level );

			m_selectedLevel			= level;
			
			var title 				= string.Format( LEVEL_SELECT_TITLE, level.ToString() );

			m_parameters.m_prefabName   = "LevelSelectModal";
			m_parameters.m_title        = title;
			m_parameters.m_message      = LEVEL_SELECT_MESSAGE;
			m_parameters.m_acceptCallback = LevelDialog_OnAccepted;
			m_parameters.m_cancelCallback = LevelDialog_OnCancelled;
			
			m_parameters.m_view			= m_view;
			
			// Any earlier modal's sprite is destroyed before a new modal is created, so m_modal
			// refers only to the newest one.
			if( m_modal )
			{
				m_modal.DestroySprite();
			}
			
			m_modal = LevelSelectModal.Create( m_uiLayer, m_parameters );
			m_uiLayer.ShowModal( m_modal );
			m_modal.Show();
		}
		
		/// <summary>
		/// Levels the dialog accepted.
		/// </summary>
		protected virtual void LevelDialog_OnAccepted()
		{
			m_previousLevel = m_currentLevel;
			m_currentLevel = m_selectedLevel;
			
			ForceUpdateView( m_currentLevel );
			
			RaiseEvent_OnLevelAccept( m_currentLevel );
		}
		
		/// <summary>
		/// Levels the dialog cancelled.
		/// </summary>
		protected virtual void LevelDialog_OnCancelled()
		{
			m_view.Hide();

			// Moves the view's highlighted button back to the committed level, undoing the press.
			ForceUpdateView ( m_currentLevel );
		}
		
		protected void ForceUpdateView( int level )
		{
			// View buttons are 0-based, so level 1 maps to button 0.
			m_view.SelectButton( level - 1 );
		}

		#endregion
		
		#region PUBLIC METHODS
		/// <summary>
		/// Shows the level selector view.
		/// </summary>
		public virtual void RequestShow()
		{
			m_view.Show();
		}
		
		public virtual void RequestHide()
		{
			// Checked for null because a command can arrive before Start has built the view.
			if ( m_view != null )
			{
				m_view.Hide();
			}
		}

		public virtual void HideOnEnd ()
		{
			m_view.Hide();
			
			ToolBox.Find().headerButton.onClick.RemoveListener ( m_view.Show );
		}
		#endregion

		public void HandleSC ( TicketMachineShowModeChanged command )
		{
			// Only the Show mode acts; every other mode is ignored.
			switch ( command.showMode )
			{
				case ( TicketMachineShowModeChanged.ShowModeEnum.Show ):
					RequestHide();
					break;
						
				default :
					break;
			}
		}
	}
}

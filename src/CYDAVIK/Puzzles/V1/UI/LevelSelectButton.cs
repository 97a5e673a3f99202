using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CYDAVIK.Puzzles.V1.UI
{
    /// <summary>
    /// LevelSelectButton is an UI element which stores information about each level getting from the GameController.
    /// </summary>
    public class LevelSelectButton : MonoBehaviour, IPointerClickHandler
    {
		/// <summary>
		/// This is a requirement of CYDAVIK, the prefab name needs to be determined and match PREFAB_NAME
		/// </summary>
		public static readonly string PREFAB_NAME 	= "LevelSelectButtonPuzzles";
        #region EVENTS
		public delegate void ClickDelegate( LevelSelectButton levelSelectButton );
		
		/// <summary>
		/// The button passes itself so handlers can read its level.
		/// </summary>
		public event ClickDelegate Click;
        #endregion
        #region FIELDS
        /// <summary>
        /// Field to store the number of level.
        /// </summary>
        [SerializeField]
        private int          m_Level;

        [SerializeField]
        private Toggle       m_toggle;
        [SerializeField]
        private Text         m_label;
        [SerializeField]
        private Color        m_activeColor;
        [SerializeField]
        private Color        m_inactiveColor;

		/// <summary>
		/// 245, 100 and 45 out of 255 give about (0.96, 0.39, 0.18).
		/// </summary>
		private Color		 m_backgroundActiveColor	= new Color( ( 245 / 255f ), ( 100 / 255f ), ( 45 / 255f ) );
		private Color		 m_backgroundInactiveColor	= Color.white;
        #endregion

        #region GETTERS AND SETTERS
        public int level { get{ return m_Level; } set { m_Level = value; } }
        public Toggle toggle { get { return m_toggle; } }
        #endregion
        #region METHODS
        /// <summary>
        /// Unity callback: Launch once when the game begins (once).
        /// Finds the toggle and the label when they are not assigned.
        /// </summary>
        private void Awake ()
        {
            // Without any Toggle, Awake returns before looking for the label.
            if(m_toggle == null)
            {
                m_toggle = gameObject.GetComponent<Toggle>();
                if(m_toggle == null)
                {
                    return;
                }
            }
            if(m_label == null)
            {
                // Looks only at a direct child named "Label".
                Transform trans = transform.FindChild("Label");
                if(trans != null)
                {
                    m_label = trans.GetComponent<Text>();
                }
            }
        }

        public void OnPointerClick( PointerEventData pointerEventData )
        {
			if ( Click != null )
			{
				Click( this );
			}
        }


        #region PUBLIC METHODS
        /// <summary>
        /// Set the label of the level button.
        /// </summary>
        /// <param name="label">A string with the level.</param>
        public void SetLabel( string label )
        {
            // SetLabel skips a missing label. SetActiveLabel needs both the label and the toggle's
            // target graphic.
            if(m_label != null)
            {
                m_label.text = label;
            }
        }
        
		public void SetActiveLabel( bool isActive )
		{
			if ( isActive )
			{
				m_label.color 					= m_activeColor;
				m_toggle.targetGraphic.color 	= m_backgroundActiveColor;
			}
			else
			{
				m_label.color 					= m_inactiveColor;
				m_toggle.targetGraphic.color 	= m_backgroundInactiveColor;
			}
		}
        #endregion
        #endregion
    }
}

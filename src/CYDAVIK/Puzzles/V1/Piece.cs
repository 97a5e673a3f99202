using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1.UI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace CYDAVIK.Puzzles.V1
{
    /// <summary>
    /// Piece is the basic unit of a Puzzle. It is a jigsaw-like object that
    /// acts as a container for visual content. It is restricted and should
    /// be manipulated only by Board and its chunks.
    /// </summary>
    public abstract class Piece : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
	{
		protected const string CONTAINER_NAME = "Piece";
		
		#region CONSTANTS
		/// <summary>
		/// Unrotated shadow offset: 2 units right and 2 down.
		/// </summary>
		protected const int SHADOW_X = 2;
		protected const int SHADOW_Y = -2;
		#endregion
		
		#region FIELDS
		/// <summary>
		/// The drag item when the piece is in the preview.
		/// </summary>
		protected DragItem   m_previewDragItem;
		/// <summary>
		/// The drag item when the piece is in the game zone.
		/// </summary>
		protected DragItem   m_gameDragItem;
		/// <summary>
		/// The index for know which position in the puzzle (grid) it belongs. In this case,
		/// the piece number could be form 1 to the number of (rows * columns). Example: For a
		/// puzzle 8x7 (8 rows and seven columns), the index is calculated as:
		/// piece.index = piece_number_in_puzzle;
		/// </summary>
		protected int        m_index;
		/// <summary>
		/// Stores the state of the piece, if it's in the placement (position) equals
		/// to the origin position or not.
		/// </summary>
		protected bool       m_isInCorrectPlace;
		protected bool       m_clickToSnap;
		protected float      m_amountToSnap;
		
		/// <summary>
		/// Width of the piece, useful when calculate the intersection from the piece and the board.
		/// </summary>
		protected float      m_pieceWidth;
		/// <summary>
		/// Height of the piece, useful when calculate the intersection from the piece and the board.
		/// </summary>
		protected float      m_pieceHeight;
		/// <summary>
		/// The postion in the puzzle (final origin position of the piece), updated when
		/// the piece is putting in the board.
		/// </summary>
		protected Vector2    m_boardPosition;
		/// <summary>
		/// The tool box is the zone which the pieces are created and are beginning.
		/// </summary>
		protected ToolBox    m_toolBox;
		
		/// <summary>
		/// When the real drag item (dragged by the user) is setted by gameScene, this field is
		/// is setted to true for prevent to change more times.
		/// </summary>
		protected Boolean    m_isPlaced;
		/// <summary>
		/// Specify if the current piece is contained in one certain chunk.
		/// </summary>
		protected Boolean    m_isInChunk; 
		/// <summary>
		/// Stores the puzzle in which the current piece is placed.
		/// </summary>
		protected Board      m_ownerBoard;
		
		#endregion
		
		#region GETTERS
		protected UILayer m_uiLayer;
		protected RectTransform m_rectTransform;
		protected GameController m_gameControl;
		protected Shadow m_shadow;
		
		/// <summary>
		/// Gets the preview drag item (item dragged in preview zone).
		/// </summary>
		/// <value>The drag item getter.</value>
		public DragItem previewDragItem { get { return m_previewDragItem; } }
		
		/// <summary>
		/// Gets the index of the piece.
		/// </summary>
		/// <value>The index getter.</value>
		public int index { get { return m_index; } }
		/// <summary>
		/// Gets the width of the piece.
		/// </summary>
		/// <value>The width of the piece getter.</value>
		public float pieceWidth { get { return m_pieceWidth; } }
		/// <summary>
		/// Gets the height of the piece.
		/// </summary>
		/// <value>The height of the piece getter.</value>
		public float pieceHeight { get { return m_pieceHeight; } }
		/// <summary>
		/// Gets the real position of the piece in the board.
		/// </summary>
		/// <value>The board position getter.</value>
		public Vector2 boardPosition { get { return m_boardPosition; } }
		
		/// <summary>
		/// Gets a value indicating whether this instance is in correct place.
		/// </summary>
		/// <value><c>true</c> if this instance is in correct place; otherwise, <c>false</c>.</value>
		public bool isInCorrectPlace { get { return m_isInCorrectPlace; } }
		/// <summary>
		/// Gets a value indicating whether this instance is in chunk.
		/// </summary>
		/// <value><c>true</c> if this instance is in chunk; otherwise, <c>false</c>.</value>
		public bool isInChunk { get { return m_isInChunk; } }
		
		public GameController gameControl
		{
			get { return m_gameControl; }
		}
		
		public UILayer uiLayer
		{
			get
			{
				// Cached after the first successful lookup; while it stays null, every access
				// searches again.
				if( m_uiLayer == null )
				{
					m_uiLayer = UILayer.Find();
				}
				return m_uiLayer;
			}
		}
		#endregion

		#region METHODS
		/// <summary>
		/// Unity Callback. It's launch when the piece has just created.
		/// </summary>
		private void Awake ()
		{
			// m_isPlaced is not reset here and keeps its default of false.
			m_ownerBoard = null;
			m_index = 0;
			m_isInCorrectPlace = false;
			m_isInChunk = false;
		}

		
		/// <summary>
		/// Changes the shadow of the piece depending of the rotation.
		/// </summary>
		/// <param name="angle">The angle of the piece into the board.</param>
		protected void RotateShadow( float angle )
		{
			// Only 0, 90, 180 and 270 within float tolerance change the offset. Any other angle,
			// including 360 or a negative one, keeps the previous offset. m_shadow must be
			// assigned before this runs.
			if ( Mathf.Approximately( angle, 90.0F ) )
			{
				// If angle is the piece's z rotation, each local offset turns back to (2, -2) on
				// screen. For example, at 90 degrees local (-2, -2) becomes (2, -2).
				m_shadow.effectDistance = new Vector2( -Piece.SHADOW_X, Piece.SHADOW_Y);
			}
			else if ( Mathf.Approximately( angle, 180.0F ) )
			{
				m_shadow.effectDistance = new Vector2( -Piece.SHADOW_X, -Piece.SHADOW_Y);
			}
			else if ( Mathf.Approximately( angle, 270.0F ) )
			{
				m_shadow.effectDistance = new Vector2( Piece.SHADOW_X, -Piece.SHADOW_Y);
			}
			else if ( Mathf.Approximately( angle, 0.0F ) )
			{
				m_shadow.effectDistance = new Vector2( Piece.SHADOW_X, Piece.SHADOW_Y);
			}
		}
		#region stateActions
		/// <summary>
		/// Called from a Manipulator when the current piece is clicked in the preview zone.
		/// </summary>
		/// <param name="pointerEvent">The event associated with the pointer.</param>
		public virtual void OnPreviewItemClick( PointerEventData pointerEvent )
		{
			
		}
		
		/// <summary>
		/// Called from a Manipulator when the current piece was draged in the preview zone and
		/// it does not have place in a Board.
		/// </summary>
		/// <param name="pointerEvent">The event associated with the pointer.</param>
		public virtual void OnDropPreviewItemFail( PointerEventData pointerEvent )
		{
			// A failed drop out of the preview deactivates the piece instead of returning it.
			gameObject.SetActive( false );
		}
		
		/// <summary>
		/// Describe the protocol when the user drops correctly the piece in the game zone
		/// (Board).
		/// </summary>
		/// <param name="pointerEvent">The event associated with the pointer.</param>
		public virtual void OnDropGameItemSuccess( PointerEventData pointerEvent )
		{
			// An audio failure is logged and does not stop the drop handling. Only the stack trace
			// is logged, not the message.
			try
			{
				m_gameControl.PlayPiecePlacedAudio ();
			}
			catch ( System.Exception ex )
			{
				Debug.LogError ( "Exception caught when playing audio");
				Debug.LogError ( ex.StackTrace );
			}
		}
		
		/// <summary>
		/// Describe the protocol when the user drops unsuccessfully the piece in the game zone
		/// (Board).
		/// </summary>
		/// <param name="pointerEvent">The event associated with the pointer.</param>
		public virtual void OnDropGameItemFail( PointerEventData pointerEvent )
		{

		}
		
		/// <summary>
		/// Called when the current piece is focused and clicked in the game zone.
		/// </summary>
		/// <param name="pointerEvent">The event associated with the pointer.</param>
		public virtual void OnStartDrag( PointerEventData pointerEvent )
		{
			PlacePieceOnTop();
		}
		
		public virtual void PlacePieceOnTop () 
		{  
			// The last sibling draws on top in UI. The gizmo is moved after the piece, so it stays
			// above it until the piece is placed.
			gameObject.transform.SetAsLastSibling();
			if ( uiLayer != null )
			{
				if ( !m_isPlaced )
				{
	       			uiLayer.rotationGizmo.transform.SetAsLastSibling();
				}
			}
		}
		
		public virtual void PlacePieceOnBottom ()
		{
			// Mirror of PlacePieceOnTop: the piece and, while unplaced, the gizmo go to the back.
			gameObject.transform.SetAsFirstSibling();
			if ( uiLayer != null )
			{
				if ( !m_isPlaced )
				{
	       			uiLayer.rotationGizmo.transform.SetAsFirstSibling();
				}
			}
		}
		#endregion
		#region AreaMethods
		/// <summary>
		/// Gets the area of the piece.
		/// </summary>
		/// <returns>The normal piece width multiplied by the heigh.</returns>
		public virtual float GetArea()
		{
			// Bounding box only; tabs and cut-outs of the outline are not counted.
			return m_pieceWidth * m_pieceHeight;
		}
		
		/// <summary>
		/// Calculates the overlap value of the different pieces between each other. It depends no only 
		/// of the overlapping but the area of the pieces.
		/// </summary>
		/// <returns>The overlap with position.</returns>
		/// <param name="slotPos">Slot position.</param>
		protected float GetOverlapWithPosition( Vector2 slotPos )
		{
			// Overlap of two rectangles of this piece's size, one centred on the piece's world
			// position and one on slotPos. Width 100 and height 80 with an offset of (30, -20)
			// give 70 * 60 = 4200 out of 8000. The result is 0 once the gap reaches the width or
			// height on either axis.
			Vector2 myPos = (Vector2) this.gameObject.transform.position;
			float distX = Mathf.Abs( myPos.x - slotPos.x );
			float distY = Mathf.Abs( myPos.y - slotPos.y );
			float halfW = m_pieceWidth / 2f;
			float halfH = m_pieceHeight / 2f;
			float areaX = Mathf.Max( 0f, halfW * 2f - distX );
			float areaY = Mathf.Max( 0f, halfH * 2f - distY );
			return areaX * areaY;
		}
		
		#endregion
		#region ABSTRACT METHODS
		public abstract void OnPointerClick(PointerEventData pointerEventData);
		#endregion
		#endregion
	}
	
	public class PuzzleGameplayStartedSc : SynapseCommand
	{
		public GameController gameController;
		public Board board;
	}
}

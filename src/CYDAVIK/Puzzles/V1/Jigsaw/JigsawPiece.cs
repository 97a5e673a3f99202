using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.Jigsaw
{
	/// <summary>
	/// A jigsaw piece lying on its board. The piece's own DragItem is its game item and
	/// m_preview is its item in the preview zone, the toolbox; both drop on the board. The piece
	/// begins hidden, with its preview in the toolbox. A drop of the preview on the board shows the
	/// piece where it was dropped and places it there, as a drop of the game item does.
	/// </summary>
	public class JigsawPiece : Piece
	{
		[SerializeField] private DragItem	m_preview;

		private Board m_board;

		/// <summary>
		/// Takes the piece's size, shadow, board, game controller and toolbox, joins the drag items'
		/// events to the piece's handlers, and moves the preview into the toolbox.
		/// </summary>
		private void Start()
		{
			m_rectTransform = GetComponent<RectTransform>();
			m_pieceWidth = m_rectTransform.rect.width;
			m_pieceHeight = m_rectTransform.rect.height;
			m_shadow = GetComponent<Shadow>();
			m_board = GetComponentInParent<Board>();
			m_gameControl = GameObject.Find( GameController.CONTAINER_NAME ).GetComponent<GameController>();
			m_toolBox = ToolBox.Find();

			m_previewDragItem = m_preview;
			m_previewDragItem.Initialize( m_board.gameObject, null );
			m_previewDragItem.Click += OnPreviewItemClick;
			m_previewDragItem.DropSuccess += OnDropPreviewItemSuccess;
			m_previewDragItem.DropFail += OnDropPreviewItemFail;
			m_toolBox.AddToContainer( m_previewDragItem.transform );

			m_gameDragItem = GetComponent<DragItem>();
			m_gameDragItem.Initialize( m_board.gameObject, null );
			m_gameDragItem.StartDrag += OnStartDrag;
			m_gameDragItem.DropSuccess += OnDropGameItemSuccess;
			m_gameDragItem.DropFail += OnDropGameItemFail;
			gameObject.SetActive( false );
		}

		/// <summary>
		/// The piece leaves the toolbox and shows on the board where the preview's drag icon was
		/// dropped.
		/// </summary>
		private void OnDropPreviewItemSuccess( PointerEventData pointerEvent )
		{
			m_previewDragItem.gameObject.SetActive( false );
			transform.position = m_previewDragItem.m_dragIcon.transform.position;
			gameObject.SetActive( true );
			OnDropGameItemSuccess( pointerEvent );
		}

		public override void OnDropGameItemSuccess( PointerEventData pointerEvent )
		{
			base.OnDropGameItemSuccess( pointerEvent );
			m_ownerBoard = m_board;
			m_isPlaced = true;
		}

		/// <summary>
		/// A click on the piece itself does nothing more: clicks, drags and drops go through its
		/// drag items.
		/// </summary>
		public override void OnPointerClick( PointerEventData pointerEventData )
		{
		}
	}
}

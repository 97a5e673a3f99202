using UnityEngine;

namespace CYDAVIK.Puzzles.V1
{
	/// <summary>
	/// The puzzle game's controller, found by its object's name. It holds the canvas the game's UI
	/// is parented to and the number of levels the puzzle has.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		public static readonly string CONTAINER_NAME = "GameController";

		[SerializeField] private Canvas		m_uiCanvas;
		[SerializeField] private int		m_levels;

		public Transform uiParent
		{
			get { return m_uiCanvas.transform; }
		}

		public int levels
		{
			get { return m_levels; }
		}
	}
}

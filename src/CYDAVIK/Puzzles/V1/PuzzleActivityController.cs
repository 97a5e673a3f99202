using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1.UI;
using UnityEngine;

namespace CYDAVIK.Puzzles.V1
{
	/// <summary>
	/// The puzzle's start. It puts the puzzle view, holding the game controller, the board with its
	/// pieces and the level selector, in the UI layer, and creates the toolbox the pieces begin in.
	/// </summary>
	public class PuzzleActivityController : MonoBehaviour
	{
		private const string MAIN_PREFAB_NAME = "PuzzleUI";

		private void Start()
		{
			GameObject puzzle = Instantiate( Resources.Load( MAIN_PREFAB_NAME ), UILayer.Find().transform ) as GameObject;
			ToolBox.Create( puzzle.transform );
		}
	}
}

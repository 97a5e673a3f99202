using UnityEngine;

namespace CYDAVIK.Puzzles.V1
{
	/// <summary>
	/// The puzzle board, which holds the pieces and their chunks. Its object is the drop zone of
	/// the pieces' drag items.
	/// </summary>
	public class Board : MonoBehaviour
	{
	}
}

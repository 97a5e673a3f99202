/*
 * Declares a component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Puzzles.V1.UI
{
	public class JigsawPiecePreview : MonoBehaviour
	{
	}
}

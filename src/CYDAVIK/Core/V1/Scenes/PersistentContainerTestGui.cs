/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
namespace CYDAVIK.Core.V1.Scenes
{
	using UnityEngine;

	public class PersistentContainerTestGui : MonoBehaviour
	{
	}
}

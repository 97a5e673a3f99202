/*
 * A component that stores a prefab name and records Time.time each time it is enabled.
 */
namespace CYDAVIK.Core.V1.Scenes
{
	using UnityEngine;

	public class PersistentScene : MonoBehaviour
	{
		public string prefabName;

		/// <summary>
		/// Keeps -1 until the first OnEnable runs.
		/// </summary>
		[SerializeField]
		protected float m_lastEnabledTime = -1f;

		// MonoBehaviour Methods

		private void OnEnable()
		{
			m_lastEnabledTime = Time.time;
		}
	}
}

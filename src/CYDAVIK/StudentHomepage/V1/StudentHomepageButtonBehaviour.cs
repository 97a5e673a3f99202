using UnityEngine;

namespace CYDAVIK.StudentHomepage.V1
{
	/// <summary>
	/// Base of the behaviours that the student homepage's buttons carry, one type per kind of
	/// button.
	/// </summary>
	public class StudentHomepageButtonBehaviour : MonoBehaviour
	{
	}
}

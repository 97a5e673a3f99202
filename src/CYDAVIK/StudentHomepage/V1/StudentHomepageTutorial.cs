using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.StudentHomepage.V1
{
	/// <summary>
	/// The student homepage's tutorial: a hand cursor that shows the child where to tap. Play
	/// shows the hand after Constants.Homepage.HAND_ANIMATION_DELAY for m_handAnimationDuration
	/// seconds, then hides it and calls OnAnimationEnd.
	/// </summary>
	public class StudentHomepageTutorial : MonoBehaviour
	{
		/// <summary>
		/// The homepage's tutorial, or null when the scene holds none.
		/// </summary>
		public static StudentHomepageTutorial instance { get; private set; }

		public Action OnAnimationEnd;

		[SerializeField] private Image m_cursor;
		[SerializeField] private float m_handAnimationDuration = 2f;

		private Coroutine m_playing;

		private void Awake()
		{
			instance = this;
			m_cursor.gameObject.SetActive(false);
		}

		public void Play()
		{
			if (m_playing != null)
			{
				StopCoroutine(m_playing);
			}
			m_playing = StartCoroutine(PlayHand());
		}

		public void HideCursor()
		{
			m_cursor.gameObject.SetActive(false);
		}

		private IEnumerator PlayHand()
		{
			yield return new WaitForSeconds(Constants.Homepage.HAND_ANIMATION_DELAY);
			m_cursor.gameObject.SetActive(true);
			yield return new WaitForSeconds(m_handAnimationDuration);
			HideCursor();
			m_playing = null;
			if (OnAnimationEnd != null)
			{
				OnAnimationEnd();
			}
		}
	}
}

/*
 * Plays one randomly chosen audio key through ClassroomControl on the master group whenever its
 * MouseEventNotifier reports a press, then calls the analytics hook. Subscriptions follow OnEnable
 * and OnDisable, so a disabled object ignores presses.
 */
using System;
using UnityEngine;

namespace CYDAVIK.Classroom.V1
{
	public class ClassroomStudentSound : MonoBehaviour, CYDAVIK.Analytics.V1.ITrackableItem
	{
		[SerializeField] private MouseEventNotifier m_notifier;
		[SerializeField] private string[] m_audioIds;
		private ClassroomControl m_classroomControl;

		// ITrackableItem
		[SerializeField] private string m_analyticsId;

		private void OnEnable()
		{
			m_notifier.OnMouseDownEvents += OnMouseDownHandler;
		}

		private void OnDisable()
		{
			m_notifier.OnMouseDownEvents -= OnMouseDownHandler;
		}


		public void OnMouseDownHandler()
		{
			PlaySound();
			TrackAnalyticsEvent();
		}


		#region ITrackableItem

		public CYDAVIK.Analytics.V1.AnalyticsEventTypeEnum eventType
		{
			get { return CYDAVIK.Analytics.V1.AnalyticsEventTypeEnum.CLICK; }
		}

		public string analyticsId
		{
			get { return m_analyticsId; }
			set { m_analyticsId = value; }
		}

		public void TrackAnalyticsEvent()
		{

		}


		#endregion

		private void PlaySound()
		{
			// Nothing plays for a missing or empty list. Random.Range with int arguments excludes
			// the upper bound, so three keys yield index 0, 1 or 2.
			if (m_audioIds != null && m_audioIds.Length > 0)
			{
				//pick one
				int _pickedId = UnityEngine.Random.Range(0, m_audioIds.Length);

				// ClassroomControl is looked up once and cached. If it is absent, the press is
				// dropped with a warning naming the picked key.
				if (m_classroomControl == null)
				{
					m_classroomControl = ClassroomControl.Find();

					if (m_classroomControl == null)
					{
						Debug.LogWarning(String.Format("Attempting to play audio key {0} before ClassroomControl is created. Play aborted.", m_audioIds[_pickedId]));
						return;
					}
				}

				m_classroomControl.PlaySound(m_audioIds[_pickedId], CYDAVIK.UnityAudio.V1.AudioGroupType.MASTER);
			}
		}

		#region AnalyticsEvent

		public void Track()
		{
		}

		#endregion

	}
}

/*
 * Rotates the hour, minute and second hands of an analog clock from the local system time each
 * frame.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Classroom.V1
{
	public class Clock : MonoBehaviour
	{
		private const float HOURS_TO_DEGREES = 30.0f;
		private const float MINUTES_TO_DEGREES = 6.0f;
		private const float SECONDS_TO_DEGREES = 6.0f;

		[SerializeField] private RectTransform m_second;
		[SerializeField] private RectTransform m_minute;
		[SerializeField] private RectTransform m_hour;

		private void Update()
		{
            DateTime _time = DateTime.Now;

			// Negative z angles turn the hands clockwise; for example, 3:30 puts the hour hand at
			// (3 + 0.5) × -30 = -105 degrees.
			m_hour.rotation = Quaternion.Euler(0, 0, ((_time.Hour + (_time.Minute / 60.0f)) * -HOURS_TO_DEGREES));
            m_minute.rotation = Quaternion.Euler(0, 0, (_time.Minute * -MINUTES_TO_DEGREES));
            m_second.rotation = Quaternion.Euler(0, 0, (_time.Second * -SECONDS_TO_DEGREES));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Plays output commands in order. Nothing registers with it: each command goes to every active
	/// and enabled component implementing IMonoListener of the command's type or a base of it, looked
	/// up when the command plays, so listeners made by an earlier command get the later ones.
	/// </summary>
	public class View
	{
		private readonly Queue<OutputCommand> m_queue = new Queue<OutputCommand>();
		private bool m_playing;
		private float m_lastCommandEndTime;

		/// <summary>
		/// Commands given while one is playing (from a listener) are played after the queued ones.
		/// </summary>
		public void Play(List<OutputCommand> commands)
		{
			foreach (OutputCommand command in commands)
			{
				m_queue.Enqueue(command);
			}

			if (m_playing)
			{
				return;
			}

			m_playing = true;
			try
			{
				while (m_queue.Count > 0)
				{
					OutputCommand command = m_queue.Dequeue();
					float duration = command.Invoke(this);
					foreach (MonoBehaviour listener in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
					{
						foreach (Type listenerType in listener.GetType().GetInterfaces()
							.Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMonoListener<>)
								&& i.GetGenericArguments()[0].IsInstanceOfType(command)))
						{
							// A listener destroyed by an earlier one is skipped.
							if (listener != null)
							{
								duration = Mathf.Max(duration, (float)listenerType.GetMethod("HandleOC").Invoke(listener, new object[] { command }));
							}
						}
					}
					m_lastCommandEndTime = Time.time + duration;
				}
			}
			finally
			{
				m_playing = false;
			}
		}

		public bool IsCommandQueueEmptyAndLastCommandFinishPlay()
		{
			return m_queue.Count == 0 && Time.time >= m_lastCommandEndTime;
		}
	}
}

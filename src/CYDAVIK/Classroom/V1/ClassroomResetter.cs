/*
 * Keeps one instance alive across scene loads and clears the saved classroom state when the app
 * resumes after more than 3600 seconds (an hour) paused.
 */
using UnityEngine;

namespace CYDAVIK.Classroom.V1
{
	public class ClassroomResetter : MonoBehaviour
	{
		static ClassroomResetter m_instance;
		float m_pauseTime;

		void Awake()
		{
			if (m_instance != null)
			{
				Destroy(gameObject);
			}
			else
			{
				m_instance = this;
			}
		}

		void Start()
		{
			DontDestroyOnLoad(transform.gameObject);
		}

		void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				m_pauseTime = Time.realtimeSinceStartup ;
			}
			else if (Time.realtimeSinceStartup - m_pauseTime > 3600f)
			{
				ClassroomSaveState.Clear();
			}
		}
	}
}

/*
 * Reacts to activity start and end commands by starting and stopping background music. On start it
 * caches the art payload from the scene's FreeDrawActivityController. Stopping goes through
 * StopCurrentBacgroundTrack, which also runs when the component is destroyed.
 */
using UnityEngine;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Audio;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawAudioController : MonoBehaviour, IMonoListener<StartActivityOC>, IMonoListener<EndActivityOC>
	{
		public float HandleOC(StartActivityOC command)
		{
			// The payload is fetched only once it is non-null. A FreeDrawActivityController must
			// exist in the scene here, and a still-null payload is fetched again on the next
			// start.
			if(m_artPayload == null)
			{
				m_artPayload = FreeDrawActivityController.Find().artsPayload;
			}
			
			PlayRandomBackgroundTrack();

			Debug.Log("Background music started");
			return 0.0f;
		}

		public float HandleOC(EndActivityOC command)
		{
			Debug.Log("Background music stoped");
			StopCurrentBacgroundTrack();
			return 0.0f;
		}

		public void PlayRandomBackgroundTrack()
		{
		}

		public void StopCurrentBacgroundTrack()
		{
		}

		void OnDestroy()
		{
			StopCurrentBacgroundTrack();
		}

		protected int m_currentLevel = 0;

		protected string soundNowPlayingID = null;
		
		protected AudioPlayerController m_audioPlayerController = null;

		StartPaintingActivityPayload m_artPayload = null;
	}
}

/*
 * Drives a homepage character's GAF animation together with a localized voiceover. On each enable
 * it picks the sequence index from the localization language and hooks the clip's stop event. From
 * the second enable on, on a first visit, it waits a second and starts the tutorial if no popup is
 * open. Init selects the sequence and preloads the voiceover; once the audio is ready and the clip
 * has loaded, the animation plays with the sound, at most once per enable. When all popups are
 * destroyed, the same tutorial check runs again unless one is already waiting.
 */
using System;
using System.Collections;
using UnityEngine;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.Audio;
using GAF.Core;
using UnityEngine.UI;
using CYDAVIK.UnityAudio.V1;
using GAFInternal.Core;

using UnityObject = UnityEngine.Object;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.StudentHomepage.V1;
using CYDAVIK.Core.V1.Utils;

namespace CYDAVIK.StudentHomepage.V1
{
	public class DalneTiaGaf : MonoBehaviour, ISynapseListener<AllPopupsDestroyedSC>
	{
		const string AUDIO_CONTEXT = "StudentHomepage";
		const string AUDIO_KEY = "explorermouse";

		[HideInInspector]
		public string[] m_gafSequences;
		[HideInInspector]
		public string[] m_voiceovers;

		GAFMovieClip m_animation;
		Sound        m_voiceoverSound;

		int m_currentIndex;

		string m_audioID = string.Empty;

		bool m_HadPlayedOnce;

    private float m_animationWaitingTime = 1f;

    private bool m_isAnimationPlaying;

    private int m_timesEnabled = 0;

    private Coroutine waitCheckAndPlayCoroutine;

		public void Init()
		{
			// The language enum value is used directly as an index into m_gafSequences, so the
			// array needs an entry for every value.
			m_currentIndex = SelectVersion();
			m_animation.setSequence(m_gafSequences[m_currentIndex]);
			SetAudio();
		}

		void Awake()
		{
			m_animation = GetComponent<GAFMovieClip>();
		}

		void OnEnable()
		{
			m_animation.on_stop_play += OnAnimationStopped;

			m_currentIndex = SelectVersion();

			if(StudentHomepageTutorial.instance != null)
				StudentHomepageTutorial.instance.OnAnimationEnd = Init;

      waitCheckAndPlayCoroutine = null;
      StartPlayingAnimationProgress();

      m_timesEnabled++;
		}

    public void StartPlayingAnimationProgress()
    {
      // OnEnable increments m_timesEnabled only after this call, so the first enable never starts
      // the wait. The second enable sees 1 and can start it.
      if (m_timesEnabled > 0 && SHPPrefs.GetIsFirstVisit())
      {
        waitCheckAndPlayCoroutine = StartCoroutine(WaitCheckAndPlay());
      }
      else if (StudentHomepageTutorial.instance != null)
      {
        StudentHomepageTutorial.instance.HideCursor();
      }
    }

    IEnumerator WaitCheckAndPlay()
    {
      yield return new WaitForSeconds(m_animationWaitingTime);

      if (!WindowsManager.instance.IsThereAnyPopupOpen)
      {
        // Log encounter with Tutorial
        SHPPrefs.LogVisited();
        StudentHomepageTutorial.instance.Play();
      }

      waitCheckAndPlayCoroutine = null;
    }

		void SetAudio() 
		{
			if(UnityAudioPlayerLocalized.instance != null && !m_HadPlayedOnce)
			{
				var soundConfig = new SoundConfigParamObject
				{
					m_groupType = AudioGroupType.CONTENT_AUDIO,
					m_localizationContext = AUDIO_CONTEXT,
					m_localizedKey = AUDIO_KEY
				};

				UnityAudioPlayerLocalized.instance.PreloadSound(soundConfig, OnCharacterAudioReady);
			}
		}

		int SelectVersion()
		{
			return (int)MarketAndLanguage.GetLocalizationLanguage();
		}
		
		public void PlayCharacterAnimation()
		{
			// Playback needs a preloaded audio id, an active grandparent object, and no clip
			// already running. m_isAnimationPlaying clears when the clip stops or loops.
			if(m_audioID == string.Empty || !transform.parent.parent.gameObject.activeSelf || m_isAnimationPlaying)
      {
        return;
      }
			
			m_HadPlayedOnce = true;
			m_isAnimationPlaying = true;
			m_animation.setSequence(m_gafSequences[m_currentIndex]);

			// Stops any earlier play of the same sound before starting it again.
			UnityAudioPlayerController.instance.StopSound(m_audioID);
			UnityAudioPlayerController.instance.PlaySoundById(m_audioID);
			
			m_animation.gotoAndPlay(0);
		}

		void OnDisable()
		{
			if (m_animation != null)
			{
				m_animation.stop();
				m_animation.on_stop_play -= OnAnimationStopped;
			}
			
			m_isAnimationPlaying = false;
			// Clearing these allows the character to play again on a later enable.
			m_HadPlayedOnce = false;
		}

		IEnumerator WaitAnimationReady()
		{
			yield return null;
			
			// Polls once per frame until the GAF clip has finished loading.
			while(!m_animation.isLoaded)
			{
				yield return null;
			}
			if(!m_HadPlayedOnce)
			{
				PlayCharacterAnimation();
			}
		}

		void OnCharacterAudioReady(bool success, string uniqueId)
		{
			// Ignores the result if loading failed or the object was deactivated in the meantime,
			// since a coroutine cannot start on an inactive object.
			if (success && gameObject != null && gameObject.activeInHierarchy)
			{
				m_audioID = uniqueId;
				StartCoroutine(WaitAnimationReady());
			}
		}
		
		/// <summary>
		/// Called when an animation stops or loops
		/// </summary>
		void OnAnimationStopped(IGAFMovieClip clip)
		{
			m_isAnimationPlaying = false;
		}

    public void HandleSC(AllPopupsDestroyedSC command)
    {
      // A null handle means no wait is pending, so a new check never overlaps one already in
      // progress.
      if(waitCheckAndPlayCoroutine == null)
      {
        StartPlayingAnimationProgress();
      }
    }
	}
}

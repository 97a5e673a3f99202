/*
 * Wraps one AudioSource on its own GameObject as a managed sound. Create makes the object, and
 * InitialConfiguration copies a SoundConfigParamObject into the source and then disables it, so
 * any Play before Start is deferred. Start re-enables the source and plays if a play was requested
 * or configured. Play starts at once, or after m_delay through a coroutine that Stop and Pause
 * cancel. Update watches for playback going from playing to not playing without Pause or Stop; it
 * then raises the finished callback and may destroy the object, and OnDestroy announces the sound
 * through the static OnSoundDestroying hook.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace CYDAVIK.UnityAudio.V1
{
    public class Sound2D : MonoBehaviour
    {
        public delegate void SoundFinishedPlaying(string soundUniqueID);
        public delegate void SoundStartedPlaying(string soundUniqueID);
        public delegate void SoundStoppedPlaying(string soundUniqueID);
        public delegate void SoundPausedPlaying(string soundUniqueID);

        //
        //  Game Object's Audio Configuration
        //
        private AudioSource m_audioSrc;

        //
        //  Key for Comparing, finding, etc...
        //
        private string m_soundName;
        /// <summary>
        /// HasTag compares against this with plain string equality.
        /// </summary>
        private string m_tag;

        //
        //  Variables Chained Within Sound2D, Controlled
        //  During Sound Lifecycle
        //
        private bool m_shouldDestroyAfterPlayed;
        /// <summary>
        /// Set by Pause only for a scene pause of a sound that is playing or waiting out its delay.
        /// ResumeAfterScenePause plays again only while this is set.
        /// </summary>
        private bool m_resumeAfterScenePause;
        /// <summary>
        /// True while a play request waits for Start. Play sets it while the source is still
        /// disabled. AudioSourcePlay and Stop clear it.
        /// </summary>
        private bool m_playOnStart;
        /// <summary>
        /// Seconds that Play waits before starting. Zero or less plays at once.
        /// </summary>
        private float m_delay;
        /// <summary>
        /// A play waiting out m_delay; Stop and Pause cancel it.
        /// </summary>
        private Coroutine m_delayedPlay;

        //
        //  Synamic Variables for Evaluation
        //
        private bool m_isPaused;
        /// <summary>
        /// isPlaying from the previous Update, so the playing-to-stopped edge is seen exactly once.
        /// </summary>
        private bool m_isPlayingLastFrame;
        /// <summary>
        /// The finished callback is raised by Update at the natural end and the stopped callback by
        /// Stop. The started callback comes with each Play call.
        /// </summary>
        internal SoundFinishedPlaying m_finishedPlayingCallback;
        internal SoundStartedPlaying m_startedPlayingCallback;
        internal SoundStoppedPlaying m_stoppedPlayingCallback;
        internal SoundStoppedPlaying m_pausedPlayingCallback;
        /// <summary>
        /// Static hook shared by every Sound2D. OnDestroy calls it with the sound being destroyed.
        /// </summary>
        internal static System.Action<Sound2D> OnSoundDestroying;

        /// <summary>
        /// When true, doPlay restarts a source that is already playing. When false, a second play
        /// only raises the started callback.
        /// </summary>
        public bool ignoreDuplication { get; set; }

        internal SoundFinishedPlaying finishedPlayingCallback { set { m_finishedPlayingCallback = value; } }

        internal int timeAsSample
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.timeSamples;
                }

                return 0;
            }
        }

        internal float timeAsSeconds
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.time;
                }

                return 0;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.time = value;
                }
            }
        }

        /// <summary>
        /// Reports Failed both when the clip failed to load and when there is no source or clip.
        /// </summary>
        internal AudioDataLoadState loadState
        {
            get
            {
                if (m_audioSrc != null && m_audioSrc.clip != null)
                {
                    return m_audioSrc.clip.loadState;
                }

                return AudioDataLoadState.Failed;
            }
        }

        internal string soundName
        {
            get
            {
                return m_soundName;
            }
        }

        internal float volume
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.volume;
                }
                return 0.0f;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.volume = value;
                }
            }
        }

        internal bool shouldDestroyAfterPlayed
        {
            get
            {
                return m_shouldDestroyAfterPlayed;
            }
            set
            {
                m_shouldDestroyAfterPlayed = value;
            }
        }

        internal float pitch
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.pitch;
                }
                return 0.0f;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.pitch = value;
                }
            }
        }

        internal float reverbZoneMix
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.reverbZoneMix;
                }
                return 0.0f;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.reverbZoneMix = value;
                }
            }
        }

        internal float duration
        {
            get
            {
                if (m_audioSrc != null && m_audioSrc.clip)
                {
                    return m_audioSrc.clip.length;
                }
                return 0.0f;
            }
        }

        internal float panStereo
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.panStereo;
                }
                return 0;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.panStereo = value;
                }
            }
        }

        /// <summary>
        /// The clip's frequency in Hz, or -1 without a source or clip.
        /// </summary>
        internal float samplingRate
        {
            get
            {
                if (m_audioSrc != null && m_audioSrc.clip)
                {
                    return m_audioSrc.clip.frequency;
                }
                return -1;
            }
        }

        internal int priority
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.priority;
                }
                return 0;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.priority = value;
                }
            }
        }

        internal bool isLooped
        {
            get
            {
                return (m_audioSrc != null) && m_audioSrc.loop;
            }
            set
            {
                if (m_audioSrc != null)
                {
                    m_audioSrc.loop = value;
                }
            }
        }

        internal bool isMute
        {
            get
            {
                return m_audioSrc != null && m_audioSrc.mute;
            }
        }

        /// <summary>
        /// Based only on the source not playing; m_isPaused plays no part.
        /// </summary>
        internal bool isPaused
        {
            get
            {
                return m_audioSrc != null && !m_audioSrc.isPlaying;
            }
        }

        internal bool isPlaying
        {
            get
            {
                return m_audioSrc != null && m_audioSrc.isPlaying;
            }
        }

        /// <summary>
        /// Copied from the config. Start plays the sound when this is set, and Stop clears it.
        /// </summary>
        internal bool isPlayedOnAwake
        {
            get; private set;
        }

        internal bool isPlayedOnLoad
        {
            get
            {
                return m_playOnStart;
            }
        }

        /// <summary>
        /// True from a delayed Play until its coroutine starts playback or is cancelled.
        /// </summary>
        internal bool isWaitingOutDelay
        {
            get
            {
                return m_delayedPlay != null;
            }
        }

        internal bool isKeptAlive
        {
            get; private set;
        }

        internal AudioGroupType audioGroupType
        {
            get; private set;
        }

        internal bool isPlayedThroughSceneLoad
        {
            get; private set;
        }

        /// <summary>
        /// Hash of the config's clip path, set only when a clip was supplied. Equal path strings
        /// give equal keys.
        /// </summary>
        internal int clipKey
        {
            get; private set;
        }

        internal AudioClip audioClip
        {
            get
            {
                if (m_audioSrc != null)
                {
                    return m_audioSrc.clip;
                }
                return null;
            }

        }

        void Start()
        {

            // InitialConfiguration leaves the source disabled. Enabling it here lets later Play
            // calls go straight through instead of being stored.
            m_audioSrc.enabled = true;
            // Plays once if a Play came before Start, or if the config asked for play on load or
            // on awake. The stored started callback is passed on.
            if (m_playOnStart || isPlayedOnAwake)
            {
                Debug.Log("MBF " + m_playOnStart + " " + isPlayedOnAwake + " " + Time.time);
                Play(m_startedPlayingCallback);
            }
        }

        void Update()
        {
            // Fires once, on the edge from playing to not playing. Pause and Stop set m_isPaused,
            // so only a non-looping clip running out, or a stop made directly on the source,
            // counts as finished.
            if (!isPlaying && m_isPlayingLastFrame && !m_isPaused)
            {
                if (m_finishedPlayingCallback != null)
                {
                    m_finishedPlayingCallback(m_soundName);
                }

                // Destroy takes effect at the end of the frame, so OnDestroy runs after the
                // finished callback.
                if (m_shouldDestroyAfterPlayed)
                {
                    Destroy(gameObject);
                }

                SetCustomeDebugLog(string.Format("Update\nm_audioSrc.time = {0}\nm_audioSrc.clip.length = {1}", m_audioSrc.time, m_audioSrc.clip.length));
            }
            // Also updated in the frame that found the end, so the callback cannot repeat.
            m_isPlayingLastFrame = isPlaying;
        }

        void OnDestroy()
        {
            if (OnSoundDestroying != null)
            {
                OnSoundDestroying(this);
            }
        }
        #region Query by Utility Code

        public delegate void SoundDownloadProgress(float progress);
        #region Creation

        /// <summary>
        /// If configuration fails, the new object is destroyed and null is returned. Callers must
        /// check for null.
        /// </summary>
        internal static Sound2D Create(SoundConfigParamObject config)
        {
            GameObject newObj = new GameObject("[~Sound2D] " + config.m_uniqueId);
            Sound2D newSnd = newObj.AddComponent<Sound2D>();
            if (newSnd.InitialConfiguration(config))
            {
                return newSnd;
            }
            else
            {
                Destroy(newObj);
                return null;
            }
        }
        #endregion

        #region Utility

        internal void SetCurrentPositionAsSamples(int sample, bool forcePlay = true)
        {
            // With a sample count of zero there is no position to map to, so the call returns
            // without seeking.
            if (m_audioSrc.clip.samples == 0)
            {
                Debug.LogError("Clip sample is zero. Are you sure the clip has been loaded? Setting position for streamed audio is not supported.");
                return;
            }

            // A negative sample becomes 0, and a sample past the end becomes the clip's sample
            // count, which is its end.
            int tempSample = Mathf.Clamp(sample, 0, m_audioSrc.clip.samples);

            // Example: a 2-second clip of 88200 samples with sample 22050 gives 22050 / 88200 * 2
            // = 0.5 seconds.
            float seconds = (float)tempSample / (float)m_audioSrc.clip.samples * m_audioSrc.clip.length;

            SetCurrentPosition(seconds, forcePlay);
        }

        internal void SetCurrentPosition(float position, bool forcePlay = true)
        {
            SetCustomeDebugLog(string.Format("<color=#ff00ffff>Sound2D</color> SetCurrentPosition: {0}", position));
            // The position is clamped to 0..clip length. A playing source just jumps. A stopped
            // one starts only when forcePlay is true.
            m_audioSrc.time = Mathf.Clamp(position, 0.0f, m_audioSrc.clip.length);

            if (!m_audioSrc.isPlaying)
            {
                if (forcePlay)
                {
                    AudioSourcePlay();
                }
            }
        }
        /// <summary>
        /// Clearing m_isPaused re-arms the finished check in Update. Clearing m_playOnStart keeps
        /// Start from playing a second time.
        /// </summary>
        internal void AudioSourcePlay()
        {
            m_audioSrc.Play();
            m_isPaused = false;
            m_playOnStart = false;
        }

        internal void Play(SoundStartedPlaying startedPlayingCallback = null)
        {
            // Before Start the source is disabled, so the request is stored and Start replays it.
            // A later Play before Start replaces the stored callback.
            if (!m_audioSrc.enabled)
            {
                m_playOnStart = true;
                Debug.Log("MBF m_playOnStart = " + m_playOnStart + " " + Time.time);
                m_startedPlayingCallback = startedPlayingCallback;
                return;
            }

            // The coroutine handle is kept so that Stop and Pause can cancel the pending play.
            if (m_delay > 0.0f)
            {
                m_delayedPlay = StartCoroutine(doPlayDelay(startedPlayingCallback, m_soundName, m_delay));
            }
            else
            {
                doPlay(startedPlayingCallback, m_soundName);
            }
        }

        /// <summary>
        /// Plays the source's own clip as a one-shot, with no delay, deferral or callbacks.
        /// </summary>
        internal void PlayOneShot()
        {
            m_audioSrc.PlayOneShot(m_audioSrc.clip);
        }

        void CancelDelayedPlay()
        {
            if (m_delayedPlay != null)
            {
                StopCoroutine(m_delayedPlay);
                m_delayedPlay = null;
            }
        }

        IEnumerator doPlayDelay(SoundStartedPlaying startedPlayingCallback, string m_soundName, float delay)
        {
            yield return new WaitForSeconds(delay);
            // Cleared before playing, so isWaitingOutDelay is false once playback begins.
            m_delayedPlay = null;
            doPlay(startedPlayingCallback, m_soundName);
        }

        internal void doPlay(SoundStartedPlaying startedPlayingCallback, string m_soundName)
        {
            Debug.Log("MBF doPlay " + m_audioSrc.isPlaying + " " + Time.time);
            // The started callback fires even when an already playing source is not restarted.
            if (m_audioSrc.isPlaying == false || ignoreDuplication == true)
            {
                AudioSourcePlay();
            }
            if (startedPlayingCallback != null)
            {
                startedPlayingCallback(m_soundName);
            }
        }

        internal void Stop()
        {
            if (m_audioSrc != null)
            {
                m_audioSrc.Stop();
                // Marking the sound paused keeps Update from treating the stop as a natural
                // finish, so only the stopped callback runs.
                m_isPaused = true;
                m_playOnStart = false;
                // Neither Start nor a delayed play starts the sound after this.
                isPlayedOnAwake = false;
                CancelDelayedPlay();
            }
            // Raised even when there is no source.
            if (m_stoppedPlayingCallback != null)
            {
                m_stoppedPlayingCallback(m_soundName);
            }

        }

        internal void Pause(bool isScenePause = false)
        {
            // Only a scene pause of a sound that is playing, or waiting out its delay, marks it for
            // resume. Any other Pause clears the mark.
            if (isScenePause == true && (m_audioSrc.isPlaying == true || isWaitingOutDelay))
            {
                m_resumeAfterScenePause = true;
            }
            else
            {
                m_resumeAfterScenePause = false;
            }
            // Every Pause cancels a pending delayed play. A scene pause has already marked that
            // play for resume, and ResumeAfterScenePause then starts it with the full delay again.
            CancelDelayedPlay();
            if (m_audioSrc != null && m_audioSrc.isPlaying)
            {
                SetCustomeDebugLog(string.Format("pPause = {0}", "BeforePause"));
                m_audioSrc.Pause();
                // Only a real pause sets m_isPaused. Pausing a sound that is not playing changes
                // nothing but the resume mark.
                m_isPaused = true;
            }
        }

        internal void ResumeAfterScenePause()
        {

            SetCustomeDebugLog(string.Format("<color=#ff00ffff>Sound2D ResumeAfterScenePause =</color> {0}", "Before if"));
            if (m_resumeAfterScenePause == true)
            {
                SetCustomeDebugLog(string.Format("<color=#ff00ffff>Sound2D ResumeAfterScenePause =</color> {0}", "affter if"));
                // Goes through Play, so m_delay applies again and no started callback is passed.
                Play();
            }

        }

        internal void Mute(bool mute)
        {
            m_audioSrc.mute = mute;
        }
        #endregion

        #region Query

        /// <summary>
        /// Exact, case-sensitive comparison. Two null tags match.
        /// </summary>
        internal bool HasTag(string tag)
        {
            return m_tag == tag;
        }
        #endregion

        #region Internal Methods

        private bool InitialConfiguration(SoundConfigParamObject config)
        {
            // Reuses an AudioSource already on the object, or else adds one.
            if ((m_audioSrc = gameObject.GetComponent<AudioSource>()) == null)
            {
                m_audioSrc = gameObject.AddComponent<AudioSource>();
            }

            // The channel controller singleton supplies the mixer group. Without it, or without a
            // config, the sound is rejected.
            if (m_audioSrc == null || Sound2dChannelController.instance == null || config == null)
            {
                Debug.LogWarning("Sound Sytem not initialized");
                return false;
            }

            m_audioSrc.outputAudioMixerGroup = Sound2dChannelController.instance.GetAudioMixerGroup(config.m_groupType);

            //
            //  Set Configurations
            //
            m_soundName = config.m_uniqueId;
            m_tag = config.m_tag;
            m_audioSrc.loop = config.m_isLooped;
            m_shouldDestroyAfterPlayed = config.m_destroyAfterPlaying;
            m_audioSrc.volume = config.m_volume;
            m_audioSrc.pitch = config.m_pitch;
            // playOnAwake is forced off, so Start and Play alone decide when playback begins.
            m_audioSrc.playOnAwake = false;
            m_finishedPlayingCallback = config.m_finishedPlayingCallback;
            m_stoppedPlayingCallback = config.m_stoppedPlayingCallback;
            m_playOnStart = config.m_isPlayOnLoad;
            ignoreDuplication = config.ignoreDuplication;
            Debug.Log("MBF m_playOnStart = " + m_playOnStart + " " + Time.time);
            m_delay = config.m_delay;
            isPlayedOnAwake = config.m_isPlayOnAwake;
            isPlayedThroughSceneLoad = config.m_isPlayedThroughSceneLoad;
            isKeptAlive = config.m_isKeepAlive;
            audioGroupType = config.m_groupType;

            // A missing clip fails configuration after the other fields are already set, and
            // Create then destroys the object.
            if (config.m_clip != null)
            {
                //
                //  Clip is generated from Internal Loader
                //
                this.clipKey = config.m_pathToClip.GetHashCode();
                m_audioSrc.clip = config.m_clip;
            }
            else
            {
                Debug.LogError("Audio clip cannot be null when instiantiating a new Sound2D.");
                return false;
            }


            // Stays disabled until Start, so Play calls in the meantime are stored instead of
            // starting.
            m_audioSrc.enabled = false;
            //
            //  Assume success, return TRUE
            //
            return true;
        }

        private void SetCustomeDebugLog(string inDebugLog)
        {
        }
        #endregion

        #endregion
    }
}

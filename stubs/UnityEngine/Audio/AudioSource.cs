// Stand-in for Unity's AudioSource: keeps its clip and play state; time advances with the player loop and playback stops at the clip's end unless it loops.
using System;
using UnityEngine.Audio;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_time;
        [NonSerialized] float m_oneShotLeft;

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        // One-shots count as playing too, as in Unity.
        public bool isPlaying
        {
            get { return m_playing || m_oneShotLeft > 0f; }
        }

        public float time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(m_time * clip.frequency) : 0; }
        }

        // Restarts a playing source; a paused or stopped one plays on from time (Stop and the clip's end set it back to 0).
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clip == null)
            {
                return;
            }
            if (m_playing)
            {
                m_time = 0f;
            }
            m_playing = true;
            Listen();
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (isActiveAndEnabled && oneShot != null)
            {
                m_oneShotLeft = Mathf.Max(m_oneShotLeft, oneShot.length);
                Listen();
            }
        }

        public void Pause()
        {
            m_playing = false;
        }

        public void Stop()
        {
            m_playing = false;
            m_time = 0f;
            m_oneShotLeft = 0f;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void Listen()
        {
            Player.s_endOfFrame -= Advance;
            Player.s_endOfFrame += Advance;
        }

        // Once a frame: the time moves on by the frame's length; past the clip's end it wraps when looping and stops otherwise.
        void Advance()
        {
            if (m_playing)
            {
                m_time += Time.deltaTime;
                if (clip == null || m_time >= clip.length)
                {
                    if (loop && clip != null && clip.length > 0f)
                    {
                        m_time %= clip.length;
                    }
                    else
                    {
                        m_playing = false;
                        m_time = 0f;
                    }
                }
            }
            m_oneShotLeft = Mathf.Max(0f, m_oneShotLeft - Time.deltaTime);
            if (!isPlaying)
            {
                Player.s_endOfFrame -= Advance;
            }
        }
    }
}

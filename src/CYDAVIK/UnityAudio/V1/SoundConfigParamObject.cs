using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>
    /// The recipe for one sound: Sound2D.Create builds the sound from it. The clip is loaded from
    /// m_pathToClip by the audio player unless it is already set.
    /// </summary>
    public class SoundConfigParamObject
    {
        public string m_uniqueId;
        public string m_tag;
        public string m_pathToClip;
        public AudioClip m_clip;
        public AudioGroupType m_groupType;

        // A localized sound is named by its context and key instead of a path.
        public string m_localizationContext;
        public string m_localizedKey;

        public float m_volume = 1f;
        public float m_pitch = 1f;
        public float m_delay;
        public bool m_isLooped;
        public bool m_destroyAfterPlaying;
        public bool m_isPlayOnLoad;
        public bool m_isPlayOnAwake;
        public bool m_isPlayedThroughSceneLoad;
        public bool m_isKeepAlive;
        public bool ignoreDuplication;

        public Sound2D.SoundFinishedPlaying m_finishedPlayingCallback;
        public Sound2D.SoundStoppedPlaying m_stoppedPlayingCallback;
    }
}

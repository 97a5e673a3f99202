using UnityEngine;

namespace CYDAVIK.Core.V1.Audio
{
    /// <summary>
    /// The app's audio player as the rest of the app names it. The one in the scene is
    /// CYDAVIK.UnityAudio.V1.UnityAudioPlayerController, which sets instance when it wakes.
    /// </summary>
    public abstract class AudioPlayerController : MonoBehaviour
    {
        protected static AudioPlayerController m_instance;

        public static AudioPlayerController instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Plays the preloaded sound with this id.
        /// </summary>
        public abstract void PlayAudio(string id);
    }
}

using UnityEngine;
using UnityEngine.Audio;

namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>
    /// Maps each audio group to its mixer channel. The channels are the mixer's groups, each named
    /// after its audio group (e.g. "CONTENT_AUDIO"); a group without one plays straight to the
    /// listener.
    /// </summary>
    public class Sound2dChannelController : MonoBehaviour
    {
        public AudioMixerGroup[] m_channels = new AudioMixerGroup[0];

        public static Sound2dChannelController instance
        {
            get; private set;
        }

        void Awake()
        {
            instance = this;
        }

        internal AudioMixerGroup GetAudioMixerGroup(AudioGroupType groupType)
        {
            for (int i = 0; i < m_channels.Length; i++)
            {
                if (m_channels[i] != null && m_channels[i].name == groupType.ToString())
                {
                    return m_channels[i];
                }
            }
            return null;
        }
    }
}

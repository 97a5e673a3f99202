using System;

namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>
    /// The audio player for scenes whose sounds are named by a localization context and key
    /// instead of a path. When a scene holds one, it is also UnityAudioPlayerController.instance,
    /// so the ids it preloads play through either.
    /// </summary>
    public class UnityAudioPlayerLocalized : UnityAudioPlayerController
    {
        const string LOCALIZED_AUDIO_FOLDER = "Audio/";

        /// <summary>
        /// Null unless the scene holds a localized player.
        /// </summary>
        public static new UnityAudioPlayerLocalized instance
        {
            get { return m_instance == null ? null : m_instance as UnityAudioPlayerLocalized; }
        }

        /// <summary>
        /// A sound with a localized key gets its id and path from the context and key, e.g.
        /// "StudentHomepage/explorermouse" loaded from "Audio/StudentHomepage/explorermouse".
        /// </summary>
        public override void PreloadSound(SoundConfigParamObject config, Action<bool, string> onLoaded = null)
        {
            if (!string.IsNullOrEmpty(config.m_localizedKey))
            {
                string name = config.m_localizationContext + "/" + config.m_localizedKey;
                if (string.IsNullOrEmpty(config.m_uniqueId))
                {
                    config.m_uniqueId = name;
                }
                if (string.IsNullOrEmpty(config.m_pathToClip))
                {
                    config.m_pathToClip = LOCALIZED_AUDIO_FOLDER + name;
                }
            }
            base.PreloadSound(config, onLoaded);
        }
    }
}

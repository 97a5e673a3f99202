using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Audio;
using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>
    /// The audio manager. PreloadSound builds a Sound2D for each sound id, and PlaySoundById plays
    /// it under the audio rules: the groups playing may prevent it, it stops the groups the rules
    /// name, it is turned down while certain groups play, and its group may loop.
    /// </summary>
    public class UnityAudioPlayerController : AudioPlayerController
    {
        protected BaseAudioRules m_rules = new DefaultAudioRules();

        Dictionary<string, Sound2D> m_sounds = new Dictionary<string, Sound2D>();
        // The volume each sound was configured with, before any reduction.
        Dictionary<string, float> m_volumes = new Dictionary<string, float>();

        /// <summary>
        /// The first use makes the player, which is kept across scene loads.
        /// </summary>
        public static new UnityAudioPlayerController instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject go = new GameObject("UnityAudioPlayerController");
                    DontDestroyOnLoad(go);
                    go.AddComponent<UnityAudioPlayerController>();
                }
                return m_instance as UnityAudioPlayerController;
            }
        }

        protected virtual void Awake()
        {
            // The first player wins. A later one logs and destroys only this component.
            if (m_instance != null)
            {
                Debug.LogError("UnityAudioPlayerController: Instance already exists. Deleting redundant controller.");
                Destroy(this);
                return;
            }
            m_instance = this;
            // Sound2D needs the channel controller before any sound is created.
            if (Sound2dChannelController.instance == null)
            {
                gameObject.AddComponent<Sound2dChannelController>();
            }
            Sound2D.OnSoundDestroying += OnSoundDestroying;
        }

        void OnDestroy()
        {
            Sound2D.OnSoundDestroying -= OnSoundDestroying;
        }

        /// <summary>
        /// Builds the sound for config.m_uniqueId, loading its clip from m_pathToClip unless
        /// m_clip is set, then reports (success, id). An id already preloaded is reported at once.
        /// A path that is a web address, such as a CDN sound's, is downloaded first.
        /// </summary>
        public virtual void PreloadSound(SoundConfigParamObject config, Action<bool, string> onLoaded = null)
        {
            Sound2D sound = Find(config.m_uniqueId);
            if (sound == null && config.m_clip == null && config.m_pathToClip != null && config.m_pathToClip.StartsWith("http"))
            {
                StartCoroutine(Download(config, onLoaded));
                return;
            }
            if (sound == null)
            {
                if (config.m_clip == null)
                {
                    config.m_clip = Resources.Load<AudioClip>(config.m_pathToClip);
                }
                sound = Sound2D.Create(config);
                if (sound != null)
                {
                    if (m_rules.GetIsLooped(config.m_groupType))
                    {
                        sound.isLooped = true;
                    }
                    m_sounds[config.m_uniqueId] = sound;
                    m_volumes[config.m_uniqueId] = config.m_volume;
                }
            }
            if (onLoaded != null)
            {
                onLoaded(sound != null, config.m_uniqueId);
            }
        }

        IEnumerator Download(SoundConfigParamObject config, Action<bool, string> onLoaded)
        {
            WWW www = new WWW(config.m_pathToClip);
            yield return www;
            config.m_clip = www.error == null ? www.GetAudioClip() : null;
            if (config.m_clip == null)
            {
                Debug.LogError("UnityAudioPlayerController: could not download a clip from " + config.m_pathToClip + ": " + www.error);
                if (onLoaded != null)
                {
                    onLoaded(false, config.m_uniqueId);
                }
                yield break;
            }
            PreloadSound(config, onLoaded);
        }

        /// <summary>
        /// Plays a preloaded sound. A sound whose group is prevented by a group playing is not
        /// started and its callback does not fire.
        /// </summary>
        public void PlaySoundById(string id, Sound2D.SoundStartedPlaying startedPlayingCallback = null)
        {
            Sound2D sound = Find(id);
            if (sound == null)
            {
                Debug.LogWarning("UnityAudioPlayerController: no sound preloaded as " + id);
                return;
            }
            AudioGroupType group = sound.audioGroupType;
            List<AudioGroupType> preventedBy;
            if (m_rules.GetPreventedBy(group, out preventedBy) && PlayingGroups(sound).Exists(preventedBy.Contains))
            {
                return;
            }
            List<AudioGroupType> stoppedGroups = m_rules.GetStoppedGroups(group);
            if (stoppedGroups != null)
            {
                // The sound itself is left to Sound2D, which does not restart a playing source
                // unless it ignores duplication.
                foreach (Sound2D other in SoundsIn(stoppedGroups))
                {
                    if (other != sound)
                    {
                        StopIfSounding(other);
                    }
                }
            }
            sound.volume = m_volumes[id] * m_rules.GetVolumeReduction(PlayingGroups(sound), group);
            sound.Play(startedPlayingCallback);
        }

        public override void PlayAudio(string id)
        {
            PlaySoundById(id);
        }

        public void StopSound(string id)
        {
            Sound2D sound = Find(id);
            if (sound != null)
            {
                sound.Stop();
            }
        }

        public void PauseSound(string id)
        {
            Sound2D sound = Find(id);
            if (sound != null)
            {
                sound.Pause();
            }
        }

        public void StopAllSounds(AudioGroupType group)
        {
            foreach (Sound2D sound in SoundsIn(new List<AudioGroupType>() { group }))
            {
                StopIfSounding(sound);
            }
        }

        // Only a sound that plays, waits for its Start or its delay to play, or is paused (it keeps
        // its time) is stopped; one that never played or has stopped reports nothing.
        static void StopIfSounding(Sound2D sound)
        {
            if (sound.isPlaying || sound.isPlayedOnLoad || sound.isWaitingOutDelay || sound.timeAsSeconds > 0f)
            {
                sound.Stop();
            }
        }

        Sound2D Find(string id)
        {
            Sound2D sound;
            if (id != null && m_sounds.TryGetValue(id, out sound) && sound != null)
            {
                return sound;
            }
            return null;
        }

        List<Sound2D> SoundsIn(List<AudioGroupType> groups)
        {
            List<Sound2D> sounds = new List<Sound2D>();
            foreach (Sound2D sound in m_sounds.Values)
            {
                if (sound != null && groups.Contains(sound.audioGroupType))
                {
                    sounds.Add(sound);
                }
            }
            return sounds;
        }

        List<AudioGroupType> PlayingGroups(Sound2D except)
        {
            List<AudioGroupType> groups = new List<AudioGroupType>();
            foreach (Sound2D sound in m_sounds.Values)
            {
                // A play asked before the sound's Start, or on load, waits for that Start and
                // counts as playing.
                if (sound != null && sound != except && (sound.isPlaying || sound.isPlayedOnLoad))
                {
                    groups.Add(sound.audioGroupType);
                }
            }
            return groups;
        }

        void OnSoundDestroying(Sound2D sound)
        {
            // A sound that ends destroyed (destroy after playing, a scene load) is forgotten.
            Sound2D known;
            if (sound.soundName != null && m_sounds.TryGetValue(sound.soundName, out known) && ReferenceEquals(known, sound))
            {
                m_sounds.Remove(sound.soundName);
                m_volumes.Remove(sound.soundName);
            }
        }
    }
}

namespace CYDAVIK.DalneTia.AnimalPages
{
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Scenes;
    using CYDAVIK.Pages.V1;
    using CYDAVIK.UnityAudio.V1;
    using UnityEngine;

    /// <summary>
    /// The animal page. Once it has its animal, at the next frame, it shows its facts player and
    /// starts it on the facts button, with the page's media player (the video's sound) turned down
    /// until the announcer has played. The animal's sounds are listed in its audio map.
    /// </summary>
    public class AnimalPage : BasePage
    {
        private const string AUDIO_PREFIX = "animal_pages_";
        private const string ACTIVITY_PARAMETER = "cid";
        public const float MEDIA_PLAYER_REDUCED_VOLUME = 0.2f;

        [SerializeField]
        private FactsPlayer m_factsPlayer;

        [SerializeField]
        private GameObject m_factsButton;

        [SerializeField]
        private AudioSource m_mediaPlayer;

        private string m_id;
        private List<string> m_animalList;
        private AnimalInfo m_animalInfo;
        private Dictionary<string, string> m_audioMap = new Dictionary<string, string>();
        private string m_bundleName;
        private bool m_factsPending;

        public void Initialize(string id)
        {
            m_id = id;
        }

        /// <summary>
        /// The animal, and the ids of the animals of its section.
        /// </summary>
        public void SetAnimalInfo(List<string> animalList, AnimalInfo animalInfo)
        {
            m_animalList = animalList;
            m_animalInfo = animalInfo;
            m_factsPending = true;
        }

        public void SetAudioMap(Dictionary<string, string> audioMap)
        {
            m_audioMap = audioMap;
        }

        public void SetBundleName(string bundleName)
        {
            m_bundleName = bundleName;
        }

        private void Update()
        {
            if (!m_factsPending)
            {
                return;
            }
            m_factsPending = false;
            // A page refreshed for another animal starts its facts anew, so the facts button loses
            // the actions the earlier animal's facts gave it.
            PointerEventHandler factsButtonHandler = m_factsButton.GetComponent<PointerEventHandler>();
            factsButtonHandler.OnTapAction = null;
            factsButtonHandler.OnHoldAction = null;
            m_mediaPlayer.volume = MEDIA_PLAYER_REDUCED_VOLUME;
            m_factsPlayer.GetComponent<CanvasGroup>().alpha = 1f;
            m_factsPlayer.Initialize(this, m_animalInfo, m_factsButton);
        }

        public void HighlightButton(GameObject highlight, bool highlighted)
        {
            highlight.SetActive(highlighted);
        }

        /// <summary>
        /// Preloads the animal's sound listed under key as content audio, e.g. "facts" for the lion
        /// as "animal_pages_lionfacts"; onFinished, when given, hears when it has played.
        /// </summary>
        public void LoadAudioAsset(string key, Sound2D.SoundFinishedPlaying onFinished)
        {
            string path;
            if (!m_audioMap.TryGetValue(key, out path))
            {
                Debug.LogError("AnimalPage: no sound " + key + " listed for " + m_id + " of bundle " + m_bundleName);
                return;
            }
            SoundConfigParamObject sound = new SoundConfigParamObject
            {
                m_uniqueId = AUDIO_PREFIX + m_animalInfo.m_name + key,
                m_pathToClip = path,
                m_tag = m_animalInfo.m_name,
                m_groupType = AudioGroupType.CONTENT_AUDIO,
                m_finishedPlayingCallback = onFinished
            };
            UnityAudioPlayerController.instance.PreloadSound(sound);
        }

        public void RestoreMediaPlayerVolume(string soundId)
        {
            m_mediaPlayer.volume = 1f;
        }

        /// <summary>
        /// Whether the page was opened as a lesson's activity, with its category id.
        /// </summary>
        public bool IsActivity()
        {
            return SceneLoader.instance.navigateParameters.ContainsKey(ACTIVITY_PARAMETER);
        }

        /// <summary>
        /// The map the animal is on: its section.
        /// </summary>
        public string GetMapNameForAnalysis()
        {
            return m_animalInfo.m_section;
        }

        public string GetPageID()
        {
            return m_id;
        }
    }
}

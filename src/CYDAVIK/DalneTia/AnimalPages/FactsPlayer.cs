namespace CYDAVIK.DalneTia.AnimalPages
{
    using CYDAVIK.Analytics.V1;
    using CYDAVIK.UnityAudio.V1;
    using CYDAVIK.WebServices.V1;
    using System.Collections;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// Mechanism to play the facts section
    /// </summary>
    public class FactsPlayer : MonoBehaviour
    {
        /// <summary>
        /// Prefix for all sound calls
        /// </summary>
        private const string AUDIO_PREFIX = "animal_pages_";

        /// <summary>
        /// Prefix for id for fact audio files
        /// </summary>
        private const string FACTS_PREFIX = "animal_fact_";

        /// <summary>
        /// Facts VO to say: my name is animalname.
        /// </summary>
        private const string FACTS_VO = "facts";

        /// <summary>
        /// Facts announcer to say: Tap to play some interesting facts.
        /// </summary>
        private const string FACTS_ANNOUNCER = "more_facts";

        /// <summary>
        /// GAF Object to blink when announcing facts for the first time
        /// </summary>
        private const string GLOW_OBJECT = "Glow";

        /// <summary>
        /// Animal information came from the creator json
        /// </summary>
        private AnimalInfo m_animalInfo;

        /// <summary>
        /// Text field gameobject to display the animal texts.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI m_textField;

        /// <summary>
        /// Button next, we use this one to open the next fact.
        /// </summary>
        [SerializeField]
        private Button m_next;

        /// <summary>
        /// Button previous, we use this one to open the previous fact.
        /// </summary>
        [SerializeField]
        private Button m_previous;

        /// <summary>
        /// Button play, we use this one to stop/play the current fact
        /// </summary>
        [SerializeField]
        private Button m_play;

        /// <summary>
        /// Play sprite
        /// </summary>
        [SerializeField]
        private Sprite m_playSprite;

        /// <summary>
        /// Pause sprite
        /// </summary>
        [SerializeField]
        private Sprite m_pauseSprite;

        /// <summary>
        /// Button close, we use this one to stop the current fact
        /// </summary>
        [SerializeField]
        private Button m_close;

        /// <summary>
        /// Index of the current fact that is being played
        /// </summary>
        private int m_index;

        /// <summary>
        /// Check if there is a fact playing
        /// </summary>
        private bool m_isPlaying;

        /// <summary>
        /// Id of the current playing fact
        /// </summary>
        private string m_currentPlayingId;

        /// <summary>
        /// Action when a fact is played or paused.
        /// </summary>
        public FactPlayerPlayButton OnPlay;

        /// <summary>
        /// Action when a fact finishes playing. This action is invoked after the sound is finished.
        /// </summary>
        public OnFactFinishPlaying OnFinishPlaying;

        /// <summary>
        /// Button to tap to open the facts windows
        /// </summary>
        private GameObject m_factsButton;

        /// <summary>
        /// Keeps track if the fact has been intialized or not.
        /// </summary>
        private bool m_isFactsPlayerInitialized;

        /// <summary>
        /// Keeps track if the first fact has been downloaded.
        /// If the first fact is already availabe (most likely cases) then it the voice is played immediately
        /// </summary>
        private bool m_isFirstFactLoaded = false;

        /// <summary>
        /// Delegate for the play action and the prev/next button action
        /// </summary>
        public delegate void FactPlayerButtons();

        /// <summary>
        /// Delegate for the play button action, this delegate should return an message with the state of the play button
        /// </summary>
        public delegate void FactPlayerPlayButton(bool pause);

        /// <summary>
        /// Delegate for the action invoked when a fact finishes playing
        /// </summary>
        public delegate void OnFactFinishPlaying();

        /// <summary>
        /// Check if the current played fact is the first fact of all. It is necessary to track
        /// our recommended tap facts button logic
        /// </summary>
        private bool m_isFirstFact = false;

        /// <summary>
        ///  Coroutine to blink the facts button
        /// </summary>
        private Coroutine m_blinkingCoroutine = null;

        /// <summary>
        /// Animal Page reference
        /// </summary>
        private AnimalPage m_page;

        /// <summary>
        /// Reference to the starburst object
        /// </summary>
        private GameObject m_factsButtonGlow;

        /// <summary>
        /// Called when the game object is being instantiated
        /// </summary>
        private void Awake()
        {
            // The player starts fully transparent; something else must raise the alpha to show it.
            gameObject.AddComponent<CanvasGroup>().alpha = 0.0f;

            // validate play and pause sprite
            if (m_playSprite == null || m_pauseSprite == null)
            {
                Debug.LogError("You must assign a play/pause sprite in your prefab in order for the play button to switch state");
            }

            // add listeners to play, next and previous
            m_previous.onClick.AddListener(PlayPrevious);
            m_next.onClick.AddListener(PlayNext);
            m_play.onClick.AddListener(PlayFact);
            // Closing stops only the current fact and clears its id, so OnDestroy will not stop it
            // again.
            m_close.onClick.AddListener(() =>
            {
                SendAnalyticsButtonClick();
                UnityAudioPlayerController.instance.StopSound(m_currentPlayingId);
                m_page.HighlightButton(m_factsButtonGlow, false);
                m_currentPlayingId = string.Empty;
            });
        }

        /// <summary>
        /// Called when the game object is being destroyed
        /// </summary>
        private void OnDestroy()
        {
            // Stops a still-running fact when the page goes away so narration does not outlive it.
            if (!string.IsNullOrEmpty(m_currentPlayingId))
            {
                UnityAudioPlayerController.instance.StopSound(m_currentPlayingId);
            }
        }

        /// <summary>
        /// Initializes the button with the animal information sent from the AnimalPage
        /// </summary>
        /// <param name="page">page reference</param>
        /// <param name="animalInfo">animal info</param>
        /// <param name="factsButton">facts button container</param>
        public void Initialize(AnimalPage page, AnimalInfo animalInfo, GameObject factsButton)
        {
            // set start facts button as highlighted and blink it when the page
            // is announcing the tap facts sound
            factsButton.GetComponent<PointerEventHandler>().OnTapAction += OnFactsButtonClicked;
            factsButton.GetComponent<PointerEventHandler>().OnHoldAction += OnFactsButtonHold;
            m_factsButton = factsButton;
            // The facts button prefab must have a child named "Glow", or this line throws.
            m_factsButtonGlow = m_factsButton.transform.FindChild(GLOW_OBJECT).gameObject;

            m_page = page;
            m_animalInfo = animalInfo;

            // set highlighted and play first fact
            m_isFirstFact = true;
            m_page.HighlightButton(m_factsButtonGlow, true);
            // The first fact starts automatically and is flagged so that its end triggers the
            // announcer and blinking.
            PlayFactNumber(0);

            // listener for the fact play pause which is set to highlighted even when the user is clicking
            // to play the rest of the facts, since blinking is only used for the first fact (autoplaying one)
            OnPlay = (paused) =>
            {
                if (paused)
                {
                    m_page.HighlightButton(m_factsButtonGlow, false);
                }
                else
                {
                    m_page.HighlightButton(m_factsButtonGlow, true);
                }
            };

            // cache the vo and announcer files audio, only the vo needs a callback to restore the volume after it 
            // is done playing, the announcer is playing longer and after that we turn down the media player volume
            // (happening whenever there is any activity visible to children that is not the video).
            m_page.LoadAudioAsset(FACTS_VO, page.RestoreMediaPlayerVolume);
            // Only the vo gets a callback, which restores the media player volume once it
            // finishes.
            m_page.LoadAudioAsset(FACTS_ANNOUNCER, null);
        }

        /// <summary>
        /// Callback for the first fact, it checks if it is necessary to start playing the sound (that is the usual scenario)
        /// if the sound is already playing,aka was download in the previous pages while the user was navigating
        /// </summary>
        /// <param name="success"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        private void OnFirstFactLoaded(bool success, string id, string name)
        {
            // The name check ignores loads meant for another animal, and the flag keeps the first
            // fact from starting twice.
            if (success && name == m_animalInfo.m_name && !m_isFirstFactLoaded)
            {
                m_isFirstFactLoaded = true;
                PlayFactNumber(0);
            }
        }

        /// <summary>
        /// Callback to notify when a sound is finished playing
        /// </summary>
        /// <param name="id">sound id</param>
        private void OnFactFinished(string id)
        {
            FactFinishedPlaying();

            // when the fact ends playing we try to blink the button
            if (m_isFirstFact && !m_page.IsActivity())
            {
                // play announcer sound to notify the user to tap again on the facts button, 
                // but make sure the user is still on an ADC/BADC
                UnityAudioPlayerController.instance.PlaySoundById(AUDIO_PREFIX + m_animalInfo.m_name + FACTS_ANNOUNCER);

                m_blinkingCoroutine = StartCoroutine(BlinkFactsButton());
                m_isFirstFact = false;

                // stop blinking once a user start playing the fact
                OnPlay += StopBlinking;
            }

            if (OnFinishPlaying != null)
            {
                OnFinishPlaying();
            }
        }

        /// <summary>
        /// User clicked on tap facts button
        /// </summary>
        private void OnFactsButtonClicked()
        {
            if (m_blinkingCoroutine != null)
            {
                // Passing true matches the paused signature of OnPlay; the value itself is not
                // used.
                StopBlinking(true);
            }
            PlayNext();
        }

        /// <summary>
        /// Coroutine to turn on and off the facts button, it runs as long as the tap facts button is visible
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator BlinkFactsButton()
        {
            bool isHighlighted = false;

            // Loops until stopped; it toggles the glow every 0.75 seconds, so a full on/off cycle
            // takes 1.5 seconds.
            while (true)
            {
                isHighlighted = !isHighlighted;
                m_page.HighlightButton(m_factsButtonGlow, isHighlighted);
                yield return new WaitForSeconds(0.75f);
            }
        }

        /// <summary>
        /// Turn off the tap facts button
        /// </summary>
        /// <param name="paused">fact player is paused</param>
        private void StopBlinking(bool paused)
        {
            // Callers must check that a coroutine is running, because this assumes
            // m_blinkingCoroutine is not null.
            StopCoroutine(m_blinkingCoroutine);
            m_blinkingCoroutine = null;

            // stop listening to pause/play when everything about blinking ends
            OnPlay -= StopBlinking;

            // we highlight the button after its finished blinking
            m_page.HighlightButton(m_factsButtonGlow, true);
            print("Stop Blinking!");
        }

        /// <summary>
        /// Allows the user can replay the VO sound by holding the facts button
        /// </summary>
        private void OnFactsButtonHold()
        {
            // stop all audio, as it is not likely to be persistent, to avoid confuse the user
            UnityAudioPlayerController.instance.StopAllSounds(AudioGroupType.CONTENT_AUDIO);
            UnityAudioPlayerController.instance.PlaySoundById(AUDIO_PREFIX + m_animalInfo.m_name + FACTS_VO);
        }

        /// <summary>
        /// Plays the fact number, it will not accept index out of bounce, we handle the circularity on another method
        /// </summary>
        /// <param name="index">index of the element needed to be played</param>
        public void PlayFactNumber(int index)
        {
            // The index wraps around: one past the last fact goes to 0, and -1 goes to the last
            // fact.
            if (index >= m_animalInfo.m_facts.Length)
            {
                index = 0;
            }

            if (index < 0)
            {
                index = m_animalInfo.m_facts.Length - 1;
            }

            // validate length
            if (index < 0 || index >= m_animalInfo.m_facts.Length)
            {
                return;
            }

            m_index = index;
            PlayInternal();
        }

        /// <summary>
        /// Plays the next element in the list
        /// </summary>
        public void PlayNext()
        {
            SendAnalyticsButtonClick();
            PlayFactNumber(m_index + 1);
        }

        /// <summary>
        /// Callback on the just every event to invoke the action when the fact a finished playing
        /// </summary>
        public void FactFinishedPlaying()
        {
            m_page.HighlightButton(m_factsButtonGlow, false);
            m_play.image.sprite = m_playSprite;
            m_isPlaying = false;
        }

        /// <summary>
        /// Plays the previous element in the list
        /// </summary>
        private void PlayPrevious()
        {
            SendAnalyticsButtonClick();
            PlayFactNumber(m_index - 1);
        }

        /// <summary>
        /// Play the current element in the list
        /// </summary>
        private void PlayFact()
        {
            SendAnalyticsButtonClick();
            if (m_isPlaying)
            {
                // The audio id is the prefix, the animal name and the index, e.g.
                // "animal_fact_lion2"; it must match the id built in PlayInternal.
                UnityAudioPlayerController.instance.PauseSound(FACTS_PREFIX + m_animalInfo.m_name + m_index);
                m_play.image.sprite = m_playSprite;
                m_isPlaying = false;
            }
            else
            {
                UnityAudioPlayerController.instance.PlaySoundById(FACTS_PREFIX + m_animalInfo.m_name + m_index);
                m_play.image.sprite = m_pauseSprite;
                m_isPlaying = true;
            }

            if (OnPlay != null)
            {
                // Listeners get true when the player is now paused.
                OnPlay(!m_isPlaying);
            }
        }

        /// <summary>
        /// Plays the next fact, will stop every other sound that may be already playing
        /// </summary>
        private void PlayInternal()
        {
            // The playing flag is set before preloading, so OnSoundLoaded knows to start playback
            // once the clip is ready.
            m_isPlaying = true;
            m_page.HighlightButton(m_factsButtonGlow, true);

            // Any other content sound is stopped first so two facts never overlap.
            UnityAudioPlayerController.instance.StopAllSounds(AudioGroupType.CONTENT_AUDIO);
            m_play.image.sprite = m_pauseSprite;

            m_textField.text = m_animalInfo.m_facts[m_index].m_text;
            m_currentPlayingId = FACTS_PREFIX + m_animalInfo.m_name + m_index;

            SoundConfigParamObject sound = new SoundConfigParamObject()
            {
                m_pathToClip = WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.CdnContentRootUrl) + m_animalInfo.m_facts[m_index].m_soundPath,
                m_tag = m_animalInfo.m_name,
                m_uniqueId = m_currentPlayingId,
                m_isPlayOnAwake = false,
                m_groupType = AudioGroupType.CONTENT_AUDIO,
                m_finishedPlayingCallback = OnFactFinished
            };

            UnityAudioPlayerController.instance.PreloadSound(sound, OnSoundLoaded);
        }

        /// <summary>
        /// Callback to check when the audio is ready to be played
        /// </summary>
        /// <param name="success">We have a successfully preloaded sound</param>
        /// <param name="id">asset identifier if was found or downloaded correctly</param>
        private void OnSoundLoaded(bool success, string id)
        {
            // Late loads for a fact the user already skipped past are ignored; only the current id
            // plays.
            if (!string.Equals(id, m_currentPlayingId))
            {
                return;
            }

            // If the user paused while the clip was loading, the clip is kept but not started.
            if (m_isPlaying)
            {
                UnityAudioPlayerController.instance.PlaySoundById(id);
            }
        }

        /// <summary>
        /// Send click analytics, it includes the animal name in the sender
        /// </summary>
        private void SendAnalyticsButtonClick()
        {
            string mapName = m_page.GetMapNameForAnalysis();
            // The sender reads as "native <map>:native <page id>:native fact player interaction".
            string sender = string.Format("native {0}:native {1}:native fact player interaction", mapName, m_page.GetPageID());
            AnalyticsReceiver.instance.LogClickEvent(sender);
        }
    }
}

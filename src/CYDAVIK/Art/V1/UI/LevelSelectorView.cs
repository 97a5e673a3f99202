using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Core.V1.Settings;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Art.V1.UI
{
    /// <summary>
    /// A slide-in panel that lists level buttons in a toggle group between two level captions,
    /// together with a handedness button. Create instantiates the prefab under a parent, stores the
    /// button prefab and shortens the panel on phones; SetLevels then rebuilds one button per
    /// level. A button press raises PressLevelButton with its level, selects that button and hides
    /// the panel. transitionState records where the last slide ended, and Show and Hide act on it.
    /// While the panel is fully shown, a mouse press outside it hides it.
    /// </summary>
    public class LevelSelectorView : PopInMenu, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// IN and OUT are assigned only when a slide tween completes, so while a tween runs the
        /// state still holds the previous end.
        /// </summary>
        private enum TransitionState
        {
            NONE,
            OUT,
            IN
        }

        public delegate void LevelButtonPressDelegate(int level);
        public event LevelButtonPressDelegate PressLevelButton;
        /// <summary>
        /// Relays HandednessChange from the child handedness button.
        /// </summary>
        public event HandednessButton.OnHandednessChangeDelegate HandSwap;

        private const string PREFAB_NAME = "LevelSelector";
        private const string LEVEL_SELECTOR_UNIQUE_BUNDLE_ID = "LevelSelector";
        private const string LEVEL_BUTTON_BG_NAME = "Background";
        private const float TWEEN_IN_DURATION = 0.5f;
        private const float TWEEN_OUT_DURATION = 0.5f;
        private const float TABLET_HEIGHT = 66.0f;
        /// <summary>
        /// Applied only on phones, replacing the prefab's height while keeping its width.
        /// </summary>
        private const float PHONE_HEIGHT = 76.0f;
        /// <summary>
        /// Side length of the square click area that PrepareLevelSelectButton builds.
        /// </summary>
        private const float LEVEL_BUTTON_AREA_SIZE = 60f;

        [SerializeField]
        private ToggleGroup m_toggleGroup;

        [SerializeField]
        private GameObject m_firstLevelText;

        [SerializeField]
        private GameObject m_lastLevelText;

        [SerializeField]
        private HandednessButton m_handednessButton;

        /// <summary>
        /// Starts OUT so that the first Show slides the panel in.
        /// </summary>
        private TransitionState transitionState = TransitionState.OUT;
        private List<LevelSelectButton> m_levelSelectButtons = new List<LevelSelectButton>();

        /// <summary>
        /// Holds the button prefab asset rather than an instance; InitChildren instantiates a copy
        /// of it for each level.
        /// </summary>
        private GameObject m_levelSelectButtonContainer;

        private LevelSelectButton m_lastSelected;
        private LevelSelectButton m_currentSelected;

        /// <summary>
        /// Set by pointer enter and exit; Update uses it to tell a press outside the panel from one
        /// on it.
        /// </summary>
        private bool m_isPointerPresent;

        private int m_levels;
        private bool m_hideHandednessButton;

        public static LevelSelectorView Create(Transform parent)
        {
            GameObject levelSelectorContainer = null;
            GameObject levelSelectButton = null;
            levelSelectorContainer = UnityEngine.Resources.Load<GameObject>(PREFAB_NAME);

            levelSelectButton = UnityEngine.Resources.Load<GameObject>(LevelSelectButton.PREFAB_NAME);

            GameObject container = GameObject.Instantiate(levelSelectorContainer);
            container.name = PREFAB_NAME;
            LevelSelectorView selectorView = container.GetComponent<LevelSelectorView>();
            // Stored so that SetLevels can build buttons after Create returns.
            selectorView.m_levelSelectButtonContainer = levelSelectButton;
            
            container.transform.SetParent(parent, false);

            // Only PHONE is resized; every other type keeps the prefab height.
            if (QualityManager.GetDeviceType() == HandheldType.PHONE)
            {
                RectTransform rt = container.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, LevelSelectorView.PHONE_HEIGHT);
            }

            return selectorView;
        }

        public void SetLevels(int levels)
        {
            m_levels = levels;
            // Taken off first, so a rebuild does not listen twice.
            m_handednessButton.HandednessChange -= ChangeHand;
            m_handednessButton.HandednessChange += ChangeHand;
            // Rebuilds every button from scratch for the new count.
            InitChildren();
        }

        private void PrepareLevelSelectButton(GameObject button)
        {
            Transform bgTransform = button.transform.FindChild(LEVEL_BUTTON_BG_NAME);

            // Adds an empty 60 by 60 Text centered on the background; as a UI Graphic it can catch
            // pointer raycasts over that square.
            GameObject clickAreaDummyObject = new GameObject("ClickAreaDummyObject");
            clickAreaDummyObject.transform.parent = bgTransform.transform;
            UnityEngine.UI.Text clickAreaText = clickAreaDummyObject.AddComponent<UnityEngine.UI.Text>();
            clickAreaText.rectTransform.anchoredPosition = Vector2.zero;
            clickAreaText.rectTransform.sizeDelta = new Vector2(LEVEL_BUTTON_AREA_SIZE, LEVEL_BUTTON_AREA_SIZE);
        }

        private void Awake()
        {
            base.Awake();
            DG.Tweening.DOTween.Init();
            m_inDirection = PopInMenu.Direction.IN_FROM_RIGHT;
            m_outDirection = PopInMenu.Direction.OUT_TO_RIGHT;
            // m_isInitialized gates OnLevelButtonPress.
            m_isInitialized = true;
        }

        public void CheckHidden()
        {

            RectTransform rt = this.GetComponent<RectTransform>();
            // Snaps the panel right by its own width, the same end point OutToRight tweens to,
            // without any animation.
            rt.anchoredPosition = new Vector2(rt.rect.width, 0);
        }

        private void InitChildren()
        {
            if (m_levelSelectButtons.Count > 0)
            {
                for (int i = 0; i < m_levelSelectButtons.Count; ++i)
                {
                    // Destroy is deferred to the end of the frame, so the old buttons are still
                    // children while the new ones are added.
                    UnityEngine.Object.Destroy(m_levelSelectButtons[i].gameObject);
                }
            }

            m_levelSelectButtons.Clear();

            // SetParent appends as the last child, so reparenting the first caption now and the
            // last caption after the loop yields the order: first caption, buttons, last caption.
            // For example, 3 levels give first, 1, 2, 3, last.
            m_firstLevelText.transform.SetParent(m_toggleGroup.transform, false);

            for (int i = 0; i < m_levels; ++i)
            {
                GameObject levelSelectButton = GameObject.Instantiate(m_levelSelectButtonContainer);
                LevelSelectButton selectButton = levelSelectButton.GetComponent<LevelSelectButton>();
                
                if (i == 0)
                {
                    // Only the first button starts on; for example, with 3 levels, button "1" is
                    // checked and shows the active color.
                    selectButton.toggle.isOn = true;
                    selectButton.SetActiveLabel(true);
                }
                else
                {
                    selectButton.toggle.isOn = false;
                    selectButton.SetActiveLabel(false);
                }

                selectButton.level = i + 1;
                selectButton.SetLabel(selectButton.level.ToString());

                // Subscribed on fresh instances only, so no button gets a duplicate handler.
                selectButton.Click += OnLevelButtonPress;
                selectButton.toggle.group = m_toggleGroup;

                m_levelSelectButtons.Add(selectButton);
                levelSelectButton.transform.SetParent(m_toggleGroup.transform, false);
            }
            
            m_lastLevelText.transform.SetParent(m_toggleGroup.transform, false);
        }

        public void DisableHandednessButton()
        {
            // GetComponentInChildren without includeInactive searches active objects only.
            transform.GetComponentInChildren<HandednessButton>().gameObject.SetActive(false);
        }

        private void OnLevelButtonPress(LevelSelectButton levelSelectButton)
        {
            // Ignored before Awake has run or while nothing listens.
            if (m_isInitialized && PressLevelButton != null)
            {
                // The listener runs first; this view then updates its own toggles and hides
                // itself.
                PressLevelButton(levelSelectButton.level);
                SelectButton(levelSelectButton.level - 1);
                this.Hide();
            }
        }

        private void ChangeHand(HandednessButton.Handedness hand)
        {
            if (HandSwap != null)
            {
                HandSwap(hand);
            }
        }

        /// <summary>
        /// Takes a 0-based index; an index outside the list leaves every button off.
        /// </summary>
        public void SelectButton(int levelIndex)
        {
            for (int i = 0; i < m_levelSelectButtons.Count; i++)
            {
                if (i == levelIndex)
                {
                    m_levelSelectButtons[i].toggle.isOn = true;
                    m_levelSelectButtons[i].SetActiveLabel(true);
                }
                else
                {
                    m_levelSelectButtons[i].toggle.isOn = false;
                    m_levelSelectButtons[i].SetActiveLabel(false);
                }
            }
        }

        void Update()
        {
            // Acts only once the slide-in has finished.
            if (transitionState == TransitionState.IN)
            {
                // GetMouseButton stays true on every frame the button is held, so a press anywhere
                // outside the panel hides it.
                if (Input.GetMouseButton(0) && !m_isPointerPresent)
                {
                    Hide();
                }
            }
        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            m_isPointerPresent = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_isPointerPresent = false;
        }

        public void SetLevelTextActive(bool active)
        {
            m_firstLevelText.SetActive(active);
            m_lastLevelText.SetActive(active);
        }

        public override void Show()
        {
            // Ignored once the panel is fully in; from OUT the base show runs.
            switch (transitionState)
            {
                case TransitionState.IN:
                    break;
                case TransitionState.OUT:
                    base.Show();
                    break;
            }
        }

        public override void Hide()
        {
            // From OUT the panel is snapped to the hidden position instead of being tweened.
            switch (transitionState)
            {
                case TransitionState.IN:
                    base.Hide();
                    break;
                case TransitionState.OUT:
                    this.CheckHidden();
                    break;
            }
        }

        protected override void InFromRight()
        {
            base.InFromRight();
            RectTransform rt = this.GetComponent<RectTransform>();
            // Slides the panel to anchored position zero over 0.5 seconds and sets the state to IN
            // only when the tween completes.
            rt.DOAnchorPos(Vector2.zero, TWEEN_IN_DURATION).OnComplete(delegate() {
                transitionState = TransitionState.IN;
            });
        }

        protected override void OutToRight()
        {
            base.OutToRight();

            RectTransform rt = this.GetComponent<RectTransform>();
            // Slides to x equal to the panel's width; for example, a 300-wide panel ends at (300,
            // 0), after which the state becomes OUT.
            rt.DOAnchorPos(new Vector2(rt.rect.width, 0), TWEEN_OUT_DURATION).OnComplete(delegate() {
                transitionState = TransitionState.OUT;
            });
        }
    }
}

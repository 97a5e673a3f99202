using UnityEngine;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.TicketMachine;

namespace CYDAVIK.Art.V1.UI
{
    /// <summary>
    /// Sits between a LevelSelectorView and code that waits for a level choice. Create makes a bare
    /// "LevelSelector" object and Find locates it by that name. Initialize must be called
    /// afterwards: it builds the view under the activity UI layer's level selector holder and
    /// subscribes to its button presses. A chosen level becomes the current level, is selected in
    /// the view, the view is hidden, and ConfirmLevel is raised with it. The view is also hidden
    /// when the ticket machine reports Show mode.
    /// </summary>
    public class LevelSelector : MonoBehaviour, ISynapseListener<TicketMachineShowModeChanged>
    {
        public static readonly string LEVEL_SELECTOR_BUNDLE_ID = "levelselector";
        protected const string CONTAINER_NAME = "LevelSelector";
        protected const string MODAL_CONTAINER_NAME = "LevelSelectModal";
        protected const string LEVEL_SELECT_TITLE = "Level {0}";
        protected const string LEVEL_SELECT_MESSAGE = "Is this the level you want to play?";

        public delegate void LevelConfirmDelegate(int level);
        /// <summary>
        /// Raised with the 1-based level, after the view has been updated and hidden.
        /// </summary>
        public event LevelConfirmDelegate ConfirmLevel;

        [SerializeField]
        protected UILayer m_uiLayer;

        /// <summary>
        /// Both start at level 1. OnLevelSetAccept copies m_selectedLevel into m_currentLevel, and
        /// OnLevelSetCancel brings the view back to m_currentLevel.
        /// </summary>
        protected int m_selectedLevel = 1;
        protected int m_currentLevel = 1;

        protected LevelSelectModal.LevelSelectModalParameters m_parameters = new LevelSelectModal.LevelSelectModalParameters();
        protected LevelSelectorView m_view;

        protected virtual void Awake()
        {
            if (m_uiLayer == null)
            {
                // Used only when no layer was set in the inspector; expects an object tagged "UI"
                // that carries a UILayer.
                GameObject uiLayer = GameObject.FindWithTag("UI");
                m_uiLayer = uiLayer.GetComponent<UILayer>();
            }
        }

        public static LevelSelector Create()
        {
            // The object gets CONTAINER_NAME so that Find can locate it later by name.
            var levelSelectorContainer = new GameObject(CONTAINER_NAME);
            return levelSelectorContainer.AddComponent<LevelSelector>();
        }

        public void Initialize(int levelDifficultiesCount, bool hideHandednessButton = false)
        {
            // The `as` cast requires UILayer.Find to return an ActivityUILayer.
            ActivityUILayer actUI = UILayer.Find() as ActivityUILayer;
            m_view = LevelSelectorView.Create(actUI.levelSelectorHolder);
            m_view.SetLevels(levelDifficultiesCount);
            // Button presses from the view go to SelectLevel; calling Initialize again creates
            // another view with its own subscription.
            m_view.PressLevelButton += SelectLevel;
            if (hideHandednessButton)
                m_view.DisableHandednessButton();
        }

        protected virtual void SelectLevel(int level)
        {
            // Both SetLevel and view presses come here; for example, level 3 sets both fields to
            // 3, turns on button index 2, hides the view and raises ConfirmLevel(3).
            m_selectedLevel = level;
            m_currentLevel = m_selectedLevel;
            ForceUpdateView(m_currentLevel);
            RequestHide();
            ConfirmLevelEvent();
        }

        protected virtual void OnLevelSetAccept()
        {
            m_currentLevel = m_selectedLevel;
            ForceUpdateView(m_currentLevel);
            RequestHide();
            ConfirmLevelEvent();
        }

        protected virtual void OnLevelSetCancel()
        {
            if (m_view == null)
            {
                Debug.LogError("Level Selector View is not initialized! Maybe you forgot to call Initialize() method after Create()");
                return;
            }
            // Shows the view again and re-checks the current level; for example, current level 2
            // turns on button index 1.
            m_view.Show();
            ForceUpdateView(m_currentLevel);
        }

        protected void ForceUpdateView(int level)
        {
            if (m_view == null)
            {
                Debug.LogError("Level Selector View is not initialized! Maybe you forgot to call Initialize() method after Create()");
                return;
            }
            // Converts the 1-based level to a 0-based index; a level outside the built range, such
            // as 0, matches no button, so every toggle is turned off.
            m_view.SelectButton(level - 1);
        }

        protected void ConfirmLevelEvent()
        {
            if (ConfirmLevel != null)
            {
                ConfirmLevel(m_currentLevel);
            }
        }

        public void RequestShow()
        {
            // Both RequestShow and RequestHide require Initialize to have created the view.
            m_view.Show();
        }

        public void RequestHide()
        {
            m_view.Hide();
        }

        public void SetLevel(int level)
        {
            SelectLevel(level);
        }

        public static LevelSelector Find()
        {
            // GameObject.Find matches active objects only and returns null when none is found, so
            // Find returns null too.
            var selectorObj = GameObject.Find(CONTAINER_NAME);
            LevelSelector levelSelector = null;
            if (selectorObj != null)
            {
                levelSelector = selectorObj.GetComponent<LevelSelector>();
            }

            return levelSelector;
        }

        public void HandleSC(TicketMachineShowModeChanged command)
        {
            TicketMachineShowModeChanged.ShowModeEnum mode = command.showMode;
            switch (mode)
            {
                // Only Show mode acts; every other mode is ignored.
                case TicketMachineShowModeChanged.ShowModeEnum.Show:
                    RequestHide();
                    break;

                default: break;
            }
        }
    }
}

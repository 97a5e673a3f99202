using DG.Tweening;


#if !UNITY_EDITOR && UNITY_WSA
using DOTween = DG.Tweening.DOTween;
#endif

using CYDAVIK.Core.V1.UI;
using CYDAVIK.Core.V1.Settings;
using UnityObject = UnityEngine.Object;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.UI
{
  public class LevelSelectorView : PopInMenu
  {
    public enum PuzzleType
    {
      JIGSAW,
      CUTOUT
    }

    public enum MoveState
    {
      OUT,
      MOVING_IN,
      MOVED_IN,
      MOVING_OUT
    }

    public delegate void LevelButtonPressDelegate(int level);
    public event LevelButtonPressDelegate PressLevelButton;

    public MoveState moveState { get { return m_moveState; } }

    public PuzzleType puzzleType { get { return m_puzzleType; } }

    protected List<LevelSelectButton> m_levelSelectButtons = new List<LevelSelectButton>();

    [SerializeField]
    protected ToggleGroup m_toggleGroup;
    [SerializeField]
    protected GameObject m_firstLevelText;
    [SerializeField]
    protected GameObject m_lastLevelText;

    protected GameObject m_levelSelectButtonContainer;
    protected LevelSelectButton m_currentSelected;
    protected PuzzleType m_puzzleType = PuzzleType.CUTOUT;
    protected RectTransform m_rectTransform;
    protected UnityEngine.Camera m_camera;
    protected int m_levels;
    protected int m_nextLevel;
    protected MoveState m_moveState;
    protected Tweener m_moveTweener;

    protected const string PHONE_PREFAB_NAME = "LevelSelectorPhone";
    protected const string TABLET_PREFAB_NAME = "LevelSelectorTablet";
    protected const string LEVEL_BUTTON_BG_NAME = "Background";
    protected const float LEVEL_BUTTON_AREA_SIZE = 65f;

    public const float TWEEN_IN_DURATION = 0.5f;
    public const float TWEEN_OUT_DURATION = 0.5f;

    public static LevelSelectorView Create(Transform parent)
    {
      bool isPhone = QualityManager.GetDeviceType() == HandheldType.PHONE;

      string resourcePath = "Phone/";
      if (isPhone == false)
      {
        resourcePath = "Tablet/";
      }

      GameObject selectorContainer;
      if (isPhone)
      {
        selectorContainer = Instantiate(UnityEngine.Resources.Load(resourcePath + PHONE_PREFAB_NAME)) as GameObject;
        selectorContainer.name = PHONE_PREFAB_NAME;
      }
      else
      {
        selectorContainer = Instantiate(UnityEngine.Resources.Load(resourcePath + TABLET_PREFAB_NAME)) as GameObject;
        selectorContainer.name = TABLET_PREFAB_NAME;
      }
      
      var selectorView = selectorContainer.GetComponent<LevelSelectorView>();
      selectorView.m_levelSelectButtonContainer = UnityEngine.Resources.Load(resourcePath + LevelSelectButton.PREFAB_NAME) as GameObject;
      selectorContainer.transform.SetParent(parent, false);
      selectorView.m_rectTransform = selectorContainer.GetComponent<RectTransform>();

      Canvas canvas = selectorContainer.GetComponent<Canvas>();
      canvas.overrideSorting = true;

      selectorView.m_camera = parent.GetComponent<Canvas>().worldCamera;
      return selectorView;
    }

    public void SetLevels(int levels)
    {
      m_levels = levels;
      this.InitChildren();
    }

    private void PrepareLevelSelectButton(GameObject button)
    {
      Transform bgTransform = button.transform.FindChild(LEVEL_BUTTON_BG_NAME);

      // create dummy UI Text object to make the button area real big
      GameObject newLabel = new GameObject("ClickAreaDummyObject");
      newLabel.transform.parent = bgTransform.transform;
      Text dummyText = newLabel.AddComponent<Text>();
      dummyText.rectTransform.anchoredPosition = Vector2.zero;
      dummyText.rectTransform.sizeDelta = new Vector2(LEVEL_BUTTON_AREA_SIZE, LEVEL_BUTTON_AREA_SIZE);
    }

    private void Awake()
    {
      base.Awake();

      DOTween.Init(null, null, null);

      m_inDirection = PopInMenu.Direction.IN_FROM_RIGHT;
      m_outDirection = PopInMenu.Direction.OUT_TO_RIGHT;

      m_isInitialized = true;

      float width = UILayer.Find().gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x;

      Vector3 position = this.gameObject.GetComponent<RectTransform>().position;
      position.x = width;
      this.gameObject.GetComponent<RectTransform>().position = position;
    }

    public void SetPuzzleType(PuzzleType type, int nextLevel = 1)
    {
      m_puzzleType = type;
      m_nextLevel = nextLevel;
    }

    /// <summary>
    /// Initial creation of all children
    /// </summary>
    private void InitChildren()
    {
      // Clean up any allocated children
      if (m_levelSelectButtons.Count > 0)
      {
        for (int i = 0; i < m_levelSelectButtons.Count; ++i)
        {
          Destroy(m_levelSelectButtons[i].gameObject);
        }
      }
      m_levelSelectButtons.Clear();

      m_firstLevelText.transform.SetParent(m_toggleGroup.transform, false);

      for (int i = 0; i < m_levels; ++i)
      {
        GameObject obj = UnityObject.Instantiate(m_levelSelectButtonContainer);
        LevelSelectButton btn = obj.GetComponent<LevelSelectButton>();
        btn.toggle.isOn = false;
        btn.SetActiveLabel(false);
        btn.level = i + 1;
        btn.SetLabel((btn.level).ToString());
        btn.Click += this.OnLevelButtonPress;

        btn.toggle.group = this.m_toggleGroup;

        m_levelSelectButtons.Add(btn);
        obj.transform.SetParent(m_toggleGroup.transform, false);
      }

      m_lastLevelText.transform.SetParent(m_toggleGroup.transform, false);
    }

    private void OnLevelButtonPress(LevelSelectButton levelSelectButton)
    {
      if (m_isInitialized && PressLevelButton != null)
      {
        PressLevelButton(levelSelectButton.level);

        SelectButton(levelSelectButton.level - 1);
      }
    }

    public int SelectButton(int levelIndex)
    {
      if (m_puzzleType == PuzzleType.JIGSAW)
      {
        // increase next index
        m_nextLevel = levelIndex + 1;
        
        if (m_nextLevel == m_levels + 1)
        {
          //if this is the last level, stay on it
          m_nextLevel = m_levels;
          levelIndex = m_levels - 1;
        }
      }
      else
      {
        m_nextLevel = levelIndex;
      }

      for (int i = 0; i < m_levelSelectButtons.Count; ++i)
      {
        m_levelSelectButtons[i].toggle.isOn = (i == levelIndex) ? true : false;
        m_levelSelectButtons[i].SetActiveLabel(i == levelIndex);
      }

      return m_nextLevel;
    }

    void Update()
    {
      CheckHide();
    }

    protected void CheckHide()
    {
      if (m_puzzleType == PuzzleType.CUTOUT && IsClickedOutside())
      {
        Hide();
      }
    }

    public bool IsClickedOutside()
    {
      return (Input.GetMouseButtonDown(0)
        && m_moveState == MoveState.MOVED_IN
        && !RectTransformUtility.RectangleContainsScreenPoint(m_rectTransform, Input.mousePosition, m_camera));
    }

    public void SetLevelTextActive(bool active)
    {
      m_firstLevelText.SetActive(active);
      m_lastLevelText.SetActive(active);
    }

    public override void Show()
    {
      if (m_moveState == MoveState.OUT)
      {
        base.Show();
        return;
      }
    }

    public void UpdateNextLevel(int currentLevel)
    {
      m_nextLevel = currentLevel;
    }

    public override void Hide()
    {
      if (m_moveState == MoveState.MOVED_IN)
      {
        base.Hide();
      }
      else if (m_moveState == MoveState.MOVING_IN)
      {
        m_moveTweener.Kill(false);
        base.Hide();
      }
    }

    protected override void InFromRight()
    {
      base.InFromRight();
      RectTransform t = GetComponent<RectTransform>();
      m_moveState = MoveState.MOVING_IN;
      m_moveTweener = t.DOAnchorPos(new Vector2(0, 0), TWEEN_IN_DURATION).OnComplete(() => 
      {
        m_moveState = MoveState.MOVED_IN;
        m_moveTweener = null;
      });
    }

    protected override void OutToRight()
    {
      base.OutToRight();
      RectTransform t = GetComponent<RectTransform>();
      m_moveState = MoveState.MOVING_OUT;
      m_moveTweener = t.DOAnchorPos(new Vector2(t.rect.width, 0), TWEEN_OUT_DURATION).OnComplete(() => 
      {
        m_moveState = MoveState.OUT;
        m_moveTweener = null;
      });
    }
  }
}

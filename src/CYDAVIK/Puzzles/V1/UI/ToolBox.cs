/*
 * Builds and tracks the puzzle toolbox panel. Create instantiates a device-specific prefab,
 * parents it and caches it in a static field; Find returns that cache or falls back to a scene
 * search by object name. The toolbox exposes its header, hint button and chevrons, and moves items
 * into its container while tracking them in a list. It lazily adds a CanvasGroup to switch whether
 * it receives raycasts. OnDestroy clears every reference, including the static cache, so a later
 * Find searches the scene again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UObject = UnityEngine.Object;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Core.V1.Settings;

namespace CYDAVIK.Puzzles.V1.UI
{
  public class ToolBox : MonoBehaviour
  {
    private const string PREFAB_NAME = "ToolBox";
    private const string CONTAINER_NAME = "ToolBox";

    [SerializeField]
    TextButton m_headerButton;
    [SerializeField]
    Transform m_container;
    [SerializeField]
    GameObject m_prevChevron;
    [SerializeField]
    GameObject m_nextChevron;   
    [SerializeField]
    Button m_hintButton;

    List<Transform> m_children = new List<Transform>();

    private CanvasGroup m_inputBlockerCanvasGroup;

    /// <summary>
    /// Shared across instances. It holds the last created or found toolbox, and each Create
    /// overwrites it.
    /// </summary>
    static ToolBox m_cachedInstance;

    public TextButton headerButton { get { return m_headerButton; } }

    public Button hintButton { get { return m_hintButton; } }

    public GameObject prevChevron { get { return m_prevChevron; } }

    public GameObject nextChevron { get { return m_nextChevron; } }

    static ToolBox()
    {
    }

    void OnDestroy()
    {
      m_headerButton = null;
      m_hintButton = null;
      m_prevChevron = null;
      m_nextChevron = null;
      m_container = null;
      m_children.Clear();
      m_inputBlockerCanvasGroup = null;
      m_cachedInstance = null;
    }

    /// <summary>
    /// Creates a ToolBox.
    /// </summary>
    /// <param name="parent">The parent transform.</param>
    public static ToolBox Create(Transform parent)
    {
      string resourcePath = "Phone/";
      if (QualityManager.GetDeviceType() == HandheldType.TABLET)
      {
        resourcePath = "Tablet/";
      }

      GameObject toolBoxContainer = Instantiate(UnityEngine.Resources.Load(resourcePath + PREFAB_NAME)) as GameObject;
      // The name must equal PREFAB_NAME, because Find looks the object up by this name.
      toolBoxContainer.name = PREFAB_NAME;

      toolBoxContainer.transform.SetParent(parent, false);
      // The prefab's own ToolBox, with its serialized fields set.
      var toolBox = toolBoxContainer.GetComponent<ToolBox>();

      m_cachedInstance = toolBox;
      return toolBox;
    }

    /// <summary>
    /// Finds an existing ToolBox.
    /// Use this method to find a ToolBox to coexist with another ToolBox parented by a different UILayer.
    /// </summary>
    public static ToolBox Find()
    {
      // Unity's overloaded null check also treats a destroyed toolbox as missing here.
      if (m_cachedInstance != null)
      {
        return m_cachedInstance;
      }

      // GameObject.Find only sees active objects. If none matches, the method returns the cache
      // unchanged.
      GameObject root = GameObject.Find(PREFAB_NAME);
      if (root != null)
      {
        m_cachedInstance = root.GetComponent<ToolBox>();
      }
      return m_cachedInstance;
    }

    /// <summary>
    /// Shows the hint button.
    /// </summary>
    /// <param name="button">Hint button.</param>
    public void ActivateHintButt(Button button)
    {
      button.gameObject.SetActive(true);
    }

    public void DeactivateHintButt(Button button)
    {
      button.gameObject.SetActive(false);
    }

    public void AddToContainer(Transform item)
    {
      item.SetParent(m_container, false);
      m_children.Add(item);
    }

    public void RemoveFromContainer(Transform item)
    {
      m_children.Remove(item);
      // Detaches the item to the scene root. Removing an item that is not in the list leaves the
      // list unchanged.
      item.transform.parent = null;
    }

    public Transform GetContainer()
    {
      return m_container;
    }

    public void SetHeaderText(string text)
    {
      m_headerButton.SetText(text);
    }

    /// <summary>
    /// Turning blocksRaycasts off stops this toolbox and its children from receiving pointer hits.
    /// </summary>
    public void BlockToolboxFromInput()
    {
      if (m_inputBlockerCanvasGroup == null)
      {
        CreateInputBlocker();
      }
      m_inputBlockerCanvasGroup.blocksRaycasts = false;
    }

    public void UnblockToolboxFromInput()
    {
      if (m_inputBlockerCanvasGroup == null)
      {
        CreateInputBlocker();
      }
      m_inputBlockerCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Added once, on the first block or unblock call. It ignores parent groups so that only this
    /// group's settings apply, and starts with raycasts off until the caller sets them.
    /// </summary>
    private void CreateInputBlocker()
    {
      m_inputBlockerCanvasGroup = gameObject.AddComponent<CanvasGroup>();
      m_inputBlockerCanvasGroup.blocksRaycasts = false;
      m_inputBlockerCanvasGroup.ignoreParentGroups = true;
      m_inputBlockerCanvasGroup.interactable = true;
    }
  }
}

/*
 * Moves a tool image with the pointer and swaps that image in response to tool, container, colour
 * and hand commands. A press places the object at the pointer, converted to world space when a
 * camera is set, and each later drag moves it again until release. When tap-center is off, the
 * object is shifted so the tool's hot spot sits under the pointer rather than its origin. A
 * container command chooses which prefab list the next tool command indexes into. Colour and hand
 * are stored so a tool built later takes them on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
  /// <summary>
  /// One selectable set of tool prefabs: a tool id indexes this list, and its position in
  /// m_toolPrefabContainers is its container id.
  /// </summary>
  [System.Serializable]
  public class ActiveToolPrefabsContainer
  {
    public List<GameObject> m_activeToolPrefabContainer;
  }

  public class ActiveToolView : MonoBehaviour,
    IMonoListener<SelectToolOC>,
    IMonoListener<SelectColorOC>,
    IMonoListener<SelectToolContainerOC>,
    IMonoListener<SwapHandOC>
  {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy of any instance.
    /// </summary>
    public static ActiveToolView instance
    {
      get;
      private set;
    }

    [SerializeField]
    private List<ActiveToolPrefabsContainer> m_toolPrefabContainers;
    /// <summary>
    /// When set, the tool object is shown on press and hidden on release.
    /// </summary>
    [SerializeField]
    private bool m_needHideWhenFingerUp;
    [SerializeField]
    private GameObject m_defaultToolPrefab;

    /// <summary>
    /// Set once per press in StartDraw, after any hot-spot shift.
    /// </summary>
    protected Vector3 m_startPosition;
    protected Vector3 m_currentPosition;

    bool m_pointerDown;
    bool m_isLeftHand;
    Transform m_myTransform;
    /// <summary>
    /// Live instance of the selected prefab, parented under this transform; null before any tool
    /// command or when no prefab was found.
    /// </summary>
    GameObject m_changeableToolObject;
    ActiveToolPrefabsContainer m_currentToolsContainer;
    Material m_toolMaterial;
    /// <summary>
    /// Kept so a tool built later is tinted with the last chosen colour.
    /// </summary>
    Color m_toolColor;
    Transform m_hotSpot;
    [SerializeField]
    private bool m_isTapCenter = true;

    public bool isBlocked
    {
      get;
      set;
    }

    public bool isTapCenter
    {
      get
      {
        return m_isTapCenter;
      }
      set
      {
        m_isTapCenter = value;
      }
    }

    /// <summary>
    /// Falls back to this object's own transform, which makes the hot-spot offset zero.
    /// </summary>
    public Transform hotSpot
    {
      get
      {
        if (m_hotSpot == null)
        {
          return transform;
        }

        return m_hotSpot;
      }
    }

    /// <summary>
    /// The main camera
    /// </summary>
    public Camera m_mainCamera = null;

    void Awake()
    {
      instance = this;
    }

    void OnDestroy()
    {
      m_toolPrefabContainers = null;
      m_defaultToolPrefab = null;
      m_myTransform = null;
      m_changeableToolObject = null;
      m_currentToolsContainer = null;
      m_toolMaterial = null;
      m_hotSpot = null;
      instance = null;
    }

    public void SetActiveHideWhenFingerUp(bool state)
    {
      m_needHideWhenFingerUp = state;
    }

    public void SetCamera(Camera mainCamera)
    {
      m_mainCamera = mainCamera;
    }

    protected virtual void StartDraw(PointerEventData data)
    {
      Vector3 startPos = Vector3.zero;
      if (m_mainCamera != null)
      {
        startPos = m_mainCamera.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y));
      }
      else
      {
        // Without a camera the screen pixel position is used directly as the position.
        startPos = data.position;
      }

      if (m_isTapCenter)
      {
        m_myTransform = transform;
        m_myTransform.position = startPos;
        m_startPosition = m_myTransform.position;
      }
      else
      {
        m_myTransform = transform;
        m_myTransform.position = startPos;

        // Example: pointer at (5,5) with the hot spot one unit right of the origin gives offset
        // (-1,0), so the object moves to (4,5) and the hot spot lands on (5,5).
        Vector3 hotSpotOffset = m_myTransform.position - hotSpot.position;
        m_myTransform.position += hotSpotOffset;

        m_startPosition = m_myTransform.position;
      }

      m_pointerDown = true;

      if (m_needHideWhenFingerUp) if (m_changeableToolObject != null) m_changeableToolObject.SetActive(true);
    }

    protected virtual void DrawWhenDrag(PointerEventData data)
    {
      // Drags with no press before them, or after release, are ignored.
      if (!m_pointerDown) return;

      Vector3 curPos = Vector3.zero;
      if (m_mainCamera != null)
      {
        curPos = m_mainCamera.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y));
      }
      else
      {
        curPos = data.position;
      }

      if (m_isTapCenter)
      {
        m_myTransform.position = curPos;
      }
      else
      {
        m_myTransform.position = curPos;

        Vector3 hotSpotOffset = m_myTransform.position - hotSpot.position;
        m_myTransform.position += hotSpotOffset;
      }
    }

    protected virtual void EndDraw(PointerEventData data)
    {
      // The implicit bool check also treats a destroyed tool object as absent.
      if (m_needHideWhenFingerUp) if (m_changeableToolObject) m_changeableToolObject.SetActive(false);

      m_pointerDown = false;
    }

    #region IPointerHandler implementation

    public virtual void OnPointerDown(PointerEventData data)
    {
      // A blocked event is dropped entirely, so a release while blocked leaves m_pointerDown true.
      if (isBlocked) return;

      StartDraw(data);
    }

    public virtual void OnDrag(PointerEventData data)
    {
      if (isBlocked) return;

      DrawWhenDrag(data);
    }

    public virtual void OnPointerUp(PointerEventData data)
    {
      if (isBlocked) return;

      EndDraw(data);
    }

    #endregion

    #region IMonoListener implementation

    public virtual float HandleOC(SelectToolContainerOC command)
    {
      // An out-of-range id leaves the container null, which makes the next tool command use
      // m_defaultToolPrefab. The current tool is not rebuilt here.
      if (command.selectedToolContainer.id >= 0 && command.selectedToolContainer.id < m_toolPrefabContainers.Count)
      {
        m_currentToolsContainer = m_toolPrefabContainers[command.selectedToolContainer.id];
      }
      else
      {
        Debug.LogWarning("Use defaul tool, because container with id" + command.selectedToolContainer.id + " not found");
        m_currentToolsContainer = null;
      }

      return 0f;
    }

    public virtual float HandleOC(SwapHandOC command)
    {
      m_isLeftHand = command.isLeftHand;

      if (m_changeableToolObject != null)
      {
        // Negative x scale mirrors the tool for the left hand. The same scale is applied when a
        // tool is built, so a swap before any tool exists still takes effect.
        m_changeableToolObject.transform.localScale = new Vector3((!m_isLeftHand) ? 1 : -1, 1, 1);
      }

      return 0f;
    }

    public virtual float HandleOC(SelectColorOC command)
    {
      m_toolColor = command.newColor;

      if (m_toolMaterial != null)
      {
        // Recolours the current tool's own material copy immediately.
        m_toolMaterial.SetColor("_Color", command.newColor);
      }

      return 0f;
    }

    public virtual float HandleOC(SelectToolOC command)
    {
      bool activeChangeableTool = true;
      if (m_changeableToolObject != null)
      {
        // Carrying over the old tool's visibility means a tool changed while hidden stays hidden
        // until the next press.
        activeChangeableTool = m_changeableToolObject.activeSelf;
        Destroy(m_changeableToolObject);
        m_changeableToolObject = null;
      }

      GameObject prefabTool = null;
      if (m_currentToolsContainer == null)
      {
        prefabTool = m_defaultToolPrefab;
      }
      else if (command.activeTool.id >= 0 && command.activeTool.id < m_currentToolsContainer.m_activeToolPrefabContainer.Count)
      {
        // Only a tool id inside the current container's list is used; anything else falls to the
        // default prefab.
        prefabTool = m_currentToolsContainer.m_activeToolPrefabContainer[command.activeTool.id];
      }
      else
      {
        prefabTool = m_defaultToolPrefab;
        Debug.LogError("Use defaul tool, because activeTool with id" + command.activeTool.id + " not found");
      }

      // With no prefab the old tool is already destroyed, so no tool shows until a later command
      // finds one.
      if (prefabTool == null) return 0f;

      m_changeableToolObject = GameObject.Instantiate(prefabTool);
      m_changeableToolObject.transform.SetParent(transform);

      // The tool root sits exactly on this transform, which is the point the hot-spot offset is
      // measured from.
      m_changeableToolObject.transform.localPosition = new Vector3(0f, 0f, 0f);
      m_changeableToolObject.transform.localScale = new Vector3((!m_isLeftHand) ? 1 : -1, 1, 1);

      Image image = m_changeableToolObject.GetComponentInChildren<Image>();
      if (image != null)
      {
        Material mat = image.material;
        mat.shader = Shader.Find(mat.shader.name);

        // A per-tool material copy so recolouring does not change the shared material of other
        // images; the previous tool's copy goes with that tool.
        if (m_toolMaterial != null)
        {
          Destroy(m_toolMaterial);
        }
        m_toolMaterial = new Material(image.material);
        image.material = m_toolMaterial;

        if (m_toolMaterial != null)
        {
          // Applies a colour chosen before this tool existed.
          m_toolMaterial.SetColor("_Color", m_toolColor);
        }
      }
      else
      {
        Debug.LogError("There is no image component in the active tool object");
      }

      // Without a HotSpot child the tool root is used. Because it sits at zero local position, the
      // offset is zero, the same as tap-center.
      Transform hotspotTool = m_changeableToolObject.transform.FindChild("HotSpot");
      if (hotspotTool == null)
      {
        m_hotSpot = m_changeableToolObject.transform;
        Debug.LogError("There is no hotspot in the active tool object");
      }
      else
      {
        m_hotSpot = hotspotTool;
      }

      // Hides the new tool if the previous one was hidden.
      if (!activeChangeableTool) m_changeableToolObject.SetActive(false);

      return 0f;
    }

    #endregion
  }
}

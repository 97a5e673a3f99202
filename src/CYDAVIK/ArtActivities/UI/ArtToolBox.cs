/*
 * Builds the art toolbox from its bundle and turns its buttons into Facade commands. After Create,
 * the caller sets per-kind drawing modes and calls Initialize once. A tool button first selects
 * its tool, then reads the model's active tool to choose that kind's stored mode. Undo, redo and
 * done each run their own command with no other state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.DalneTia.Activities.V1;

namespace CYDAVIK.ArtActivities.UI
{
    /// <summary>
    /// The art activities' toolbox, from the "arttoolbox" bundle: tool buttons, undo, redo and done.
    /// A tool button selects its tool and the drawing mode set for that kind of tool; undo and redo
    /// step through the document's history; done ends the activity.
    /// </summary>
    public class ArtToolBox : MonoBehaviour
    {
        public const string BUNDLE_ID = "arttoolbox";
        public const string PREFAB_NAME = "ArtToolBox";
        /// <summary>
        /// Returned by GetWidth, so layout can reserve the space before a toolbox instance exists.
        /// </summary>
        private const float TOOLBOX_WIDTH = 200f;

        private enum ToolKind
        {
            Draw,
            Text,
            Line,
            Shape
        }

        [SerializeField]
        private GameObject m_toolButtonsContainer;
        [SerializeField]
        private GameObject m_stampButtonsContainer;
        [SerializeField]
        private Button m_undoButton;
        [SerializeField]
        private Button m_redoButton;
        [SerializeField]
        private Button m_doneButton;
        [SerializeField]
        private List<Button> m_toolButtons = new List<Button>();
        // The tool id of each tool button.
        [SerializeField]
        private List<int> m_toolIds = new List<int>();

        /// <summary>
        /// Holds the mode chosen for each tool kind. A missing key or a null value means selecting
        /// a tool of that kind leaves the drawing mode as it was.
        /// </summary>
        private readonly Dictionary<ToolKind, DrawingMode?> m_drawingModes = new Dictionary<ToolKind, DrawingMode?>();

        public static ArtToolBox Create(Transform parent)
        {
            GameObject prefab = ActivityBundleLoader.Instance.LoadAsset<GameObject>(BUNDLE_ID, PREFAB_NAME);
            return Instantiate(prefab, parent, false).GetComponent<ArtToolBox>();
        }

        public static ArtToolBox Find()
        {
            return FindObjectOfType<ArtToolBox>();
        }

        /// <summary>
        /// The width the toolbox takes from the drawing area, known before any toolbox exists.
        /// </summary>
        public static float GetWidth()
        {
            return TOOLBOX_WIDTH;
        }

        public bool doneButtonEnable
        {
            set { m_doneButton.interactable = value; }
        }

        public bool isTapOnCenterOfTool
        {
            // There is no getter. The value goes straight to the ActiveToolView singleton rather
            // than onto this component.
            set { ActiveToolView.instance.isTapCenter = value; }
        }

        public void InitToolModes(bool containerToolButtonsModes, bool containerStampButtonsModes, bool containerUndoButtonModes, bool containerRedoButtonModes)
        {
            m_toolButtonsContainer.SetActive(containerToolButtonsModes);
            m_stampButtonsContainer.SetActive(containerStampButtonsModes);
            m_undoButton.gameObject.SetActive(containerUndoButtonModes);
            m_redoButton.gameObject.SetActive(containerRedoButtonModes);
        }

        public void SetDrawingModeForDrawTool(bool normal, bool zero, bool persist)
        {
            m_drawingModes[ToolKind.Draw] = FirstMode(normal, zero, persist);
        }

        public void SetDrawingModeForTextTool(bool normal, bool zero, bool persist)
        {
            m_drawingModes[ToolKind.Text] = FirstMode(normal, zero, persist);
        }

        public void SetDrawingModeForLineTool(bool normal, bool zero, bool persist)
        {
            m_drawingModes[ToolKind.Line] = FirstMode(normal, zero, persist);
        }

        public void SetDrawingModeForShapeTool(bool normal, bool zero, bool persist)
        {
            m_drawingModes[ToolKind.Shape] = FirstMode(normal, zero, persist);
        }

        /// <summary>
        /// Picks by priority NORMAL, then ZERO, then PERSIST. For example, (false, true, true)
        /// gives ZERO, and all false gives null.
        /// </summary>
        private static DrawingMode? FirstMode(bool normal, bool zero, bool persist)
        {
            if (normal)
            {
                return DrawingMode.NORMAL;
            }
            if (zero)
            {
                return DrawingMode.ZERO;
            }
            if (persist)
            {
                return DrawingMode.PERSIST;
            }
            return null;
        }

        /// <summary>
        /// Adds listeners without removing any, so calling this twice makes each click run its
        /// command twice. m_toolIds is read by button index and needs at least as many entries as
        /// m_toolButtons.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < m_toolButtons.Count; i++)
            {
                // Copies the id into a local so each lambda keeps its own value. Capturing i would
                // make every button read m_toolButtons.Count at click time, which is past the end
                // of m_toolIds.
                int toolId = m_toolIds[i];
                m_toolButtons[i].onClick.AddListener(() => OnToolButton(toolId));
            }
            m_undoButton.onClick.AddListener(() => Facade.instance.Run(new UndoIC()));
            m_redoButton.onClick.AddListener(() => Facade.instance.Run(new RedoIC()));
            m_doneButton.onClick.AddListener(() => Facade.instance.Run(new EndActivityIC()));
        }

        private void OnToolButton(int toolId)
        {
            // Selecting must come first so that activeTool below is the newly chosen tool. The
            // model is assumed to be a DrawingModel.
            Facade.instance.Run(new SelectToolIC(toolId));
            Tool tool = ((DrawingModel)Facade.instance.model).activeTool;
            // Any LineToolWithMaskingBase counts as Line and any ShapeTool as Shape. Every other
            // tool falls back to Draw.
            ToolKind kind = tool is LineToolWithMaskingBase ? ToolKind.Line : tool is ShapeTool ? ToolKind.Shape : ToolKind.Draw;
            DrawingMode? mode;
            // Runs SelectDrawingModeIC only when a mode was set for this kind.
            if (m_drawingModes.TryGetValue(kind, out mode) && mode.HasValue)
            {
                Facade.instance.Run(new SelectDrawingModeIC(mode.Value));
            }
        }
    }
}

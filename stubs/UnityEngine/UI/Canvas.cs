// Stand-in for Unity's Canvas, CanvasGroup, GraphicRaycaster and Shadow: settings kept as state.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceCamera = 1
    }

    public partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        /// <summary>
        /// Starts at 0, which names no member here. In Unity, 0 is ScreenSpaceOverlay, its default.
        /// </summary>
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public float planeDistance { get; set; } = 100f;
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    public partial class GraphicRaycaster : UIBehaviour
    {
    }

    public partial class Shadow : UIBehaviour
    {
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }
}

// Stand-in for Unity's EventSystem.current and RaycastAll, and the UIBehaviour message methods UGUI classes override.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public partial class UIBehaviour
    {
        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }
    }

    public partial class EventSystem
    {
        static EventSystem s_current;

        public static EventSystem current
        {
            get { return s_current != null ? s_current : null; }
            set { s_current = value; }
        }

        protected override void OnEnable()
        {
            s_current = this;
        }

        // The active objects whose raycast-target Graphic rect holds the point, on an enabled canvas whose GraphicRaycaster
        // is not disabled: the higher sorting order of their canvas first, then top-most (last in hierarchy order) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(Under(eventData.position, go =>
            {
                Graphic graphic = go.GetComponent<Graphic>();
                return graphic != null && graphic.raycastTarget && graphic.enabled && CanvasRaycasts(go) && BlocksRaycasts(go);
            }).OrderByDescending(SortingOrder).Select(go => new RaycastResult { gameObject = go }));
        }

        // The sorting order of the nearest canvas that overrides sorting, or else of the root canvas.
        static int SortingOrder(GameObject go)
        {
            List<Canvas> canvases = Canvases(go);
            Canvas canvas = canvases.FirstOrDefault(c => c.overrideSorting) ?? canvases.LastOrDefault();
            return canvas != null ? canvas.sortingOrder : 0;
        }

        // The canvases on the object and above it, nearest first.
        static List<Canvas> Canvases(GameObject go)
        {
            List<Canvas> canvases = new List<Canvas>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null)
                {
                    canvases.Add(canvas);
                }
            }
            return canvases;
        }

        // The active objects that are targets and whose rect holds the point, top-most (last in hierarchy order) first; the collider mouse messages hit-test through it too.
        internal static List<GameObject> Under(Vector2 point, System.Func<GameObject, bool> isTarget)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject root in GameObject.Live().Where(g => g.transform.parent == null))
            {
                hits.AddRange(root.Descendants(false).Where(go => isTarget(go) && Contains(go.transform as RectTransform, point)));
            }
            hits.Reverse();
            return hits;
        }

        // As in Unity, a graphic belongs to its nearest enabled canvas: it is not hit when the canvases above it are all
        // disabled, or when that canvas's GraphicRaycaster is disabled.
        static bool CanvasRaycasts(GameObject go)
        {
            List<Canvas> canvases = Canvases(go);
            Canvas canvas = canvases.FirstOrDefault(c => c.enabled);
            if (canvas == null)
            {
                return canvases.Count == 0;
            }
            GraphicRaycaster raycaster = canvas.GetComponent<GraphicRaycaster>();
            return raycaster == null || raycaster.enabled;
        }

        static bool BlocksRaycasts(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        static bool Contains(RectTransform rect, Vector2 point)
        {
            if (rect == null)
            {
                return false;
            }
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            float xMin = corners.Min(c => c.x), xMax = corners.Max(c => c.x);
            float yMin = corners.Min(c => c.y), yMax = corners.Max(c => c.y);
            return point.x >= xMin && point.x <= xMax && point.y >= yMin && point.y <= yMax;
        }
    }
}

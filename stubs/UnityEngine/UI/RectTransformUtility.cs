// Stand-in for Unity's RectTransformUtility: screen points into a rect's space through the camera.
namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        // The camera maps screen to world (or screen pixels are world units without one); the rect's transform then maps world to local.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f)) : new Vector3(screenPoint.x, screenPoint.y, 0f);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

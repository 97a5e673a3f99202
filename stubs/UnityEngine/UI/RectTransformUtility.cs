// Stand-in for Unity's RectTransformUtility: screen points go through the camera (which keeps x and y; without one, screen pixels are world units) into the rect's local space.
namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        static Vector3 LocalPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z)) : new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return rect.InverseTransformPoint(world);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return rect.rect.Contains(LocalPoint(rect, screenPoint, cam));
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = LocalPoint(rect, screenPoint, cam);
            return true;
        }
    }
}

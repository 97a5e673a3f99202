// Stand-in for Unity's RectTransformUtility: screen points go through the camera (which keeps x and y) into the rect's local space.
namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return rect.rect.Contains(rect.InverseTransformPoint(world));
        }
    }
}

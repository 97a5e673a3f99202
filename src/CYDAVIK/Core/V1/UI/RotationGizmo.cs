using UnityEngine;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// The rotation handle shown in the UI layer, over the item being turned.
    /// </summary>
    public class RotationGizmo : MonoBehaviour
    {
        public static RotationGizmo Create()
        {
            GameObject gizmo = new GameObject("RotationGizmo", typeof(RectTransform));
            UILayer uiLayer = UILayer.Find();
            if (uiLayer != null)
            {
                gizmo.transform.SetParent(uiLayer.transform, false);
            }
            return gizmo.AddComponent<RotationGizmo>();
        }
    }
}

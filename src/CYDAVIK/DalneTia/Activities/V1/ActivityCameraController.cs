using CYDAVIK.Core.V1.UI;
using UnityEngine;
namespace CYDAVIK.DalneTia.Activities.V1
{
    public class ActivityCameraController : MonoBehaviour
    {
        [SerializeField] private Camera cameraMain = null;

        public Camera getCamera { get { return cameraMain; } }

        public static ActivityCameraController Find()
        {
            return FindObjectOfType<ActivityCameraController>();
        }

        /// <summary>
        /// Puts the UI layer canvas in ScreenSpaceCamera mode and draws it with this activity
        /// camera at 100 units in front, at sorting order 0.
        /// </summary>
        public void InitializeUILayerCanvas()
        {
            UILayer uilayer = UILayer.Find();
            Canvas canvas = uilayer.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.pixelPerfect = true;
            canvas.worldCamera = cameraMain;
            canvas.planeDistance = 100; // Distance away from the camera to render the UI canvas
            canvas.sortingOrder = 0; // Lower Sorting Order means render on a layer below
        }
    }
}

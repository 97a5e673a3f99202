using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Settings;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// Sets an activity UI's canvas scalers to scale with the screen from the tablet layout,
    /// matching the height on wide screens so the layout fits.
    /// </summary>
    public static class CanvasScalerInitialization
    {
        public static readonly Vector2 REFERENCE_RESOLUTION = new Vector2(2048f, 1536f);

        public static void Init(GameObject root)
        {
            foreach (CanvasScaler scaler in root.GetComponentsInChildren<CanvasScaler>(true))
            {
                scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                scaler.referenceResolution = REFERENCE_RESOLUTION;
                scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                scaler.matchWidthOrHeight = QualityManager.IsWideScreen() ? 1f : 0f;
            }
        }
    }
}

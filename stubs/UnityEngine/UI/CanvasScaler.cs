// Stand-in for Unity's CanvasScaler: in ScaleWithScreenSize mode it sets its Canvas's scale factor from the screen and the reference resolution each frame.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Shrink = 1,
            Grow = 2
        }

        [SerializeField]
        protected ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField]
        protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField]
        protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField]
        protected float m_MatchWidthOrHeight;
        [SerializeField]
        protected float m_ReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        protected virtual void Update()
        {
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                HandleScaleWithScreenSize();
            }
            else
            {
                // This stub always sets 1 here. Unity uses the scaler's own scaleFactor setting,
                // which is 1 by default.
                SetScaleFactor(1f);
            }
        }

        // Matching blends the width and height ratios in log2 space.
        protected virtual void HandleScaleWithScreenSize()
        {
            // Only the width-or-height blend runs here, whatever screenMatchMode holds. Unity uses
            // other rules for its other match modes.
            float logWidth = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2f);
            float logHeight = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2f);
            SetScaleFactor(Mathf.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight)));
            SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
        }

        protected void SetScaleFactor(float scaleFactor)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.scaleFactor = scaleFactor;
            }
        }

        protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.referencePixelsPerUnit = referencePixelsPerUnit;
            }
        }
    }
}

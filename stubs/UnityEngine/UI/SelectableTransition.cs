// Stand-in for Unity's Selectable state transitions and Graphic.CrossFadeColor: a selectable tints its graphic for its state when enabled; the tint is kept as state.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
                    pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
                    disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    public partial class Selectable
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        protected override void OnEnable()
        {
            DoStateTransition(IsInteractable() ? SelectionState.Normal : SelectionState.Disabled, true);
        }

        /// <summary>
        /// Only colour tinting is handled here, so sprite swap and animation transitions do nothing
        /// in this stub, unlike Unity.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (transition != Transition.ColorTint || targetGraphic == null)
            {
                return;
            }
            Color tint = state == SelectionState.Disabled ? colors.disabledColor
                : state == SelectionState.Pressed ? colors.pressedColor
                : state == SelectionState.Highlighted ? colors.highlightedColor : colors.normalColor;
            targetGraphic.CrossFadeColor(tint * colors.colorMultiplier, instant ? 0f : colors.fadeDuration, true, true);
        }
    }

    public partial class Graphic
    {
        // The tint the canvas renderer multiplies the colour by; apart from the graphic's own colour.
        internal Color m_rendererColor = Color.white;

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            // The colour is set at once, ignoring duration and ignoreTimeScale, unlike Unity,
            // which fades it over duration seconds.
            m_rendererColor = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, m_rendererColor.a);
        }
    }
}

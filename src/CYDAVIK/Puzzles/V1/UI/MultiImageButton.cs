/*
 * A Button that tints two extra images along with its target graphic. The second image gets the
 * same tint as the target. The background image takes its own colours: the default colour for
 * normal and highlighted, plus separate pressed and disabled colours. Only the ColorTint
 * transition is handled; other modes change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.UI
{
  public class MultiImageButton : Button
  {
    public UnityEngine.UI.Image m_secondImage;
    public UnityEngine.UI.Image m_bgImage;
    public Color32 m_bgDefaultColor;
    public Color32 m_bgPressedColor;
    public Color32 m_bgDisabledColor;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
      Color tintColor;
      Color bgTintColor;
      switch (state)
      {
        case SelectionState.Normal:
          tintColor = this.colors.normalColor;
          bgTintColor = m_bgDefaultColor;
          break;
        case SelectionState.Highlighted:
          tintColor = this.colors.highlightedColor;
          bgTintColor = m_bgDefaultColor;
          break;
        case SelectionState.Pressed:
          tintColor = this.colors.pressedColor;
          bgTintColor = m_bgPressedColor;
          break;
        case SelectionState.Disabled:
          tintColor = this.colors.disabledColor;
          bgTintColor = m_bgDisabledColor;
          break;
        default:
          tintColor = Color.black;
          bgTintColor = Color.white;
          break;
      }

      // Colours are chosen first, but an object inactive in the hierarchy gets no tint change at
      // all.
      if (!this.gameObject.activeInHierarchy)
        return;

      switch (this.transition)
      {
        case Transition.ColorTint:
          // Every tint is scaled by colorMultiplier; a multiplier of 2 doubles each channel.
          ColorTween(this.targetGraphic, tintColor * this.colors.colorMultiplier, instant);
          ColorTween(m_secondImage, tintColor * this.colors.colorMultiplier, instant);
          ColorTween(m_bgImage, bgTintColor * this.colors.colorMultiplier, instant);
          break;
      }
    }

    private void ColorTween(Graphic g, Color targetColor, bool instant)
    {
      if (g != null)
      {
        // An instant transition uses a zero-length fade. The two true flags make the fade ignore
        // time scale and include the alpha channel.
        g.CrossFadeColor(targetColor, instant ? 0f : this.colors.fadeDuration, true, true);
      }
    }
  }
}

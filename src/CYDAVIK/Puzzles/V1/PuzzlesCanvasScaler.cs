/*
 * Replaces the scale-with-screen-size step of Unity's CanvasScaler. It computes the canvas scale
 * factor from the inherited reference resolution, match mode and match weight, as the base step
 * does, then cuts it to two decimal places before applying it. For example, 1.237 becomes 1.23.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1
{
  public class PuzzlesCanvasScaler : CanvasScaler
  {
    protected override void HandleScaleWithScreenSize()
    {
      Vector2 screenSize = new Vector2(Screen.width, Screen.height);

      // Resize according to m_ScreenMatchMode enum
      float scaleFactor = 0f;
      switch (m_ScreenMatchMode)
      {
        case ScreenMatchMode.MatchWidthOrHeight:
          {
            // Matching in log2 space averages the ratios geometrically. A screen 2x wider and 0.5x
            // taller, with weight 0.5, gives log values 1 and -1, which average to 0, so the scale
            // is 1.
            float logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, 2f);
            float logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, 2f);
            float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);

            scaleFactor = Mathf.Pow(2f, logWeightedAverage);

            break;
          }
        case ScreenMatchMode.Shrink:
          {
            scaleFactor = Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
            break;
          }
        case ScreenMatchMode.Grow:
          {
            scaleFactor = Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
            break;
          }
      }

      // Truncate to keep things pixel perfect
      scaleFactor = Mathf.Floor(scaleFactor * 100f) / 100f;

      SetScaleFactor(scaleFactor);
      SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
    }
  }
}

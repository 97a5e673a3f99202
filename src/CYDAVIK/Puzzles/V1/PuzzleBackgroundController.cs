/*
 * Switches a puzzle background between two serialized variants, activating the stroke object and
 * hiding the no-stroke object, or the reverse.
 */
using UnityEngine;

namespace CYDAVIK.Puzzles.V1
{
  public class PuzzleBackgroundController : MonoBehaviour
  {
    [SerializeField]
    private GameObject m_stroke;

    [SerializeField]
    private GameObject m_noStroke;

    public void SetStroke(bool enable)
    {
      if (m_stroke != null)
      {
        m_stroke.SetActive(enable);
      }

      if (m_noStroke != null)
      {
        m_noStroke.SetActive(!enable);
      }
    }
  }
}

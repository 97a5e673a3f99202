/*
 * Spins a loading image and shows a progress text. The image turns clockwise about the view axis
 * at m_rotationSpeed degrees per second, 40 by default, scaled by frame time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.UI
{
  /// <summary>
  /// Activity class for the loading indicator.
  /// </summary>
  public class LoadingIndicator : MonoBehaviour
  {
    [SerializeField]
    private Text m_progressLabel;

    [SerializeField]
    private GameObject m_loadingImage;
    
    [SerializeField]
    float m_rotationSpeed = 40f;

    public void Initialize()
    {
    }

    void Update()
    {
      m_loadingImage.transform.Rotate(Vector3.back * m_rotationSpeed * Time.deltaTime);
    }

    public void SetProgressLabelText(string text)
    {
      m_progressLabel.text = text;
    }
  }
}

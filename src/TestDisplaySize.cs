/*
 * Test component that, on Start, shows the computed diagonal to one decimal with the raw DPI,
 * shows Phone or Tablet, and logs the size to two decimals.
 */
using UnityEngine;
using TMPro;
using CYDAVIK.Core.V1.Settings;

public class TestDisplaySize : MonoBehaviour
{
  public TextMeshProUGUI screenSizeLabel;
  public TextMeshProUGUI deviceTypeLabel;

  //MonoBehaviour Methods

  void Start()
  {
    screenSizeLabel.text = QualityManager.GetDisplaySize().ToString("F1") + " @" + Screen.dpi + " DPI";
    deviceTypeLabel.text = (QualityManager.GetDeviceType() == HandheldType.PHONE)
                            ? "Phone" : "Tablet (or Larger)";
    Debug.Log(QualityManager.GetDisplaySize().ToString("F2"));
  }
}

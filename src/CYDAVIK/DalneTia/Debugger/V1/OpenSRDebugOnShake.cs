using UnityEngine;

namespace CYDAVIK.DalneTia.Debugger.V1
{
  /// <summary>
  /// Attached at runtime by the debugger wrapper, only in debug builds. A shake opens the debug
  /// panel.
  /// </summary>
  public class OpenSRDebugOnShake : MonoBehaviour
  {
    // An acceleration beyond this many g counts as a shake; at rest the device reads 1 g.
    private const float SHAKE_THRESHOLD = 2f;

    private void Update()
    {
      if (Input.acceleration.sqrMagnitude > SHAKE_THRESHOLD * SHAKE_THRESHOLD && !SRDebug.Instance.IsDebugPanelVisible)
      {
        SRDebug.Instance.ShowDebugPanel();
      }
    }
  }
}

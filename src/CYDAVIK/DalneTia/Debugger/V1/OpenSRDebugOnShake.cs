using UnityEngine;

namespace CYDAVIK.DalneTia.Debugger.V1
{
  /// <summary>
  /// Attached at runtime by the debugger wrapper, only in debug builds.
  /// </summary>
  public class OpenSRDebugOnShake : MonoBehaviour
  {

  }
}

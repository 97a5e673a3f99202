/*
 * Only in debug builds, loads and instantiates the SRDebugger.Init resource and adds shake-to-open
 * to this object; other builds do nothing.
 */
using UnityEngine;

namespace CYDAVIK.DalneTia.Debugger.V1
{
  public class SRDebuggerWrapper : MonoBehaviour
  {
    private void Awake()
    {
      if (!Debug.isDebugBuild)
      {
        return;
      }

      GameObject prefab = Resources.Load("SRDebugger.Init") as GameObject;
      Instantiate(prefab);

      this.gameObject.AddComponent<OpenSRDebugOnShake>();
    }
  }
}

/*
 * A message carrying the window WindowsManager.OpenWindow has just added to its open list, sent
 * after PopupInstantiatedSC.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// WindowsManager opened this window.
    /// </summary>
    public class WindowRegisteredOpenSC : SynapseCommand
    {
        public ELAWindow window;

        public WindowRegisteredOpenSC(ELAWindow window)
        {
            this.window = window;
        }
    }
}

namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// Shows or hides the app-shell panel.
    /// </summary>
    public class ChangeShellPanelSC : SynapseCommand
    {
        public bool m_show;

        public ChangeShellPanelSC(bool show)
        {
            m_show = show;
        }
    }
}

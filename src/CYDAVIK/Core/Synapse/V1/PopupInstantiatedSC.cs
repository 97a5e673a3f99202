namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// A popup now covers the screen.
    /// </summary>
    public class PopupInstantiatedSC : SynapseCommand
    {
    }
}

namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// Base of the messages sent on the Synapse bus through Transmitter.
    /// </summary>
    public class SynapseCommand
    {
    }
}

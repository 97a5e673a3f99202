namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// A component that receives every command of type T that Transmitter sends while it is active.
    /// </summary>
    public interface ISynapseListener<T> where T : SynapseCommand
    {
        void HandleSC(T command);
    }
}

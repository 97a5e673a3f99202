namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// No popup covers the screen any more.
    /// </summary>
    public class AllPopupsDestroyedSC : SynapseCommand
    {
    }
}

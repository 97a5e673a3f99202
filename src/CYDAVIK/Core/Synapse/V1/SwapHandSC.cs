namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// The user switched hands; true means left-handed.
    /// </summary>
    public class SwapHandSC : SynapseCommand
    {
        public bool isLeftHand;

        public SwapHandSC(bool isLeftHand)
        {
            this.isLeftHand = isLeftHand;
        }
    }
}

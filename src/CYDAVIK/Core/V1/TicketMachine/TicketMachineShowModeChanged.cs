using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.Core.V1.TicketMachine
{
    /// <summary>
    /// The ticket machine was shown or hidden; panels that would sit over it hide when it shows.
    /// </summary>
    public class TicketMachineShowModeChanged : SynapseCommand
    {
        public enum ShowModeEnum
        {
            Show,
            Hide
        }

        public ShowModeEnum showMode;

        public TicketMachineShowModeChanged(ShowModeEnum showMode)
        {
            this.showMode = showMode;
        }
    }
}

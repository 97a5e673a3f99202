using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// Asks the user time limit for the minutes left today; it answers with ResponseUserTimeLeftSC.
    /// </summary>
    public class RequestUserTimeLeftSC : SynapseCommand
    {
    }
}

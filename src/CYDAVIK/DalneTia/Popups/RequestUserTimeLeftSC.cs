namespace CYDAVIK.DalneTia.Popups
{
    using CYDAVIK.Core.Synapse.V1;

    /// <summary>
    /// Asks the user time limit for the minutes left today; it answers with ResponseUserTimeLeftSC.
    /// </summary>
    public class RequestUserTimeLeftSC : SynapseCommand
    {
    }
}

namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// The device's back button, or a view standing in for it, was pressed.
    /// </summary>
    public class NativeBackButtonPressedSC : SynapseCommand
    {
    }
}

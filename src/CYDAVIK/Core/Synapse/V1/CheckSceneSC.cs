namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// Asks the scene checker whether the load may go ahead; it answers with SceneVerifiedSC.
    /// </summary>
    public class CheckSceneSC : SynapseCommand
    {
        public LoadSceneSC command;

        public CheckSceneSC(LoadSceneSC command)
        {
            this.command = command;
        }
    }
}

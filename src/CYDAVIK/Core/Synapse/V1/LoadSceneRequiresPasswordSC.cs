namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// Sent instead of a load that needs the parent password first.
    /// </summary>
    public class LoadSceneRequiresPasswordSC : SynapseCommand
    {
        public LoadSceneSC command;

        public LoadSceneRequiresPasswordSC(LoadSceneSC command)
        {
            this.command = command;
        }
    }
}

namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// The scene checker's answer to CheckSceneSC: whether the load may go ahead.
    /// </summary>
    public class SceneVerifiedSC : SynapseCommand
    {
        public LoadSceneSC command;
        public bool isVerified;

        public SceneVerifiedSC(LoadSceneSC command, bool isVerified)
        {
            this.command = command;
            this.isVerified = isVerified;
        }
    }
}

namespace CYDAVIK.Core.Synapse.V1
{
    using System.Collections.Generic;

    /// <summary>
    /// Synapse command to navigate to an animal page from AppShell with a certain ID
    /// </summary>
    public class ChangeAnimalPageSC : SynapseCommand
    {
        /// <summary>
        /// Command parameters
        /// </summary>
        public Dictionary<string, string> m_parameters;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        public ChangeAnimalPageSC(Dictionary<string, string> parameters)
        {
            // The dictionary is kept as given; the receiver reads the "id" entry from it.
            m_parameters = parameters;
        }
    }
}

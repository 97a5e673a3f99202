namespace CYDAVIK.Core.Synapse.V1
{
    using System.Collections.Generic;

    /// <summary>
    /// Asks the SceneLoader to open a scene or page by name, with its navigation parameters.
    /// </summary>
    public class LoadSceneSC : SynapseCommand
    {
        public string m_scene;
        public Dictionary<string, string> m_parameters;
        /// <summary>
        /// Whether the load is recorded on the SceneLoader's action stack.
        /// </summary>
        public bool m_addToActionStack = true;

        public LoadSceneSC()
        {
        }

        public LoadSceneSC(string scene, Dictionary<string, string> parameters = null, bool addToActionStack = true)
        {
            m_scene = scene;
            m_parameters = parameters;
            m_addToActionStack = addToActionStack;
        }
    }
}

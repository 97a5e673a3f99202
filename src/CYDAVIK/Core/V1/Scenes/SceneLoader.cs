/*
 * Turning a load request into a scene load takes two messages: LoadSceneSC is only passed on as a
 * CheckSceneSC, and the load happens when the SceneVerifiedSC answer arrives verified. Before
 * loading, the request's parameters are stored and given to the HandleNavigateParameters hook.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using System.Collections.Generic;
    using UnityEngine.SceneManagement;
    using CYDAVIK.Core.Synapse.V1;

    /// <summary>
    /// Loads scenes on LoadSceneSC: it asks the scene checker (CheckSceneSC), and once the answer
    /// (SceneVerifiedSC) lets it through, keeps the navigation parameters and loads the scene.
    /// </summary>
    public class SceneLoader : MonoSingleton<SceneLoader>, ISynapseListener<LoadSceneSC>, ISynapseListener<SceneVerifiedSC>
    {
        public Dictionary<string, string> navigateParameters = new Dictionary<string, string>();

        /// <summary>
        /// Requests flagged m_addToActionStack, in load order; ClearActionStack is the only way to
        /// empty it.
        /// </summary>
        private readonly List<LoadSceneSC> m_actionStack = new List<LoadSceneSC>();

        public void HandleSC(LoadSceneSC command)
        {
            Transmitter.instance.Send(new CheckSceneSC(command));
        }

        public void HandleSC(SceneVerifiedSC command)
        {
            if (!command.isVerified)
            {
                // A rejected request changes nothing: the old parameters stay.
                return;
            }
            // A request without parameters stores an empty dictionary, so readers need no null
            // check.
            navigateParameters = command.command.m_parameters ?? new Dictionary<string, string>();
            HandleNavigateParameters(navigateParameters);
            if (command.command.m_addToActionStack)
            {
                m_actionStack.Add(command.command);
            }
            SceneManager.LoadScene(command.command.m_scene);
        }

        public void ClearActionStack()
        {
            m_actionStack.Clear();
        }

        protected virtual void HandleNavigateParameters(Dictionary<string, string> navigateParameters)
        {
        }
    }
}

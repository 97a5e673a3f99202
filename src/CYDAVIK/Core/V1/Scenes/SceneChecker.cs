/*
 * Lives across scene loads and answers each CheckSceneSC by sending, through Transmitter, a
 * SceneVerifiedSC that carries the same load request and the result of Check, which defers to
 * MayEnterScene.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using UnityEngine;
    using CYDAVIK.Core.Synapse.V1;

    /// <summary>
    /// Answers CheckSceneSC with SceneVerifiedSC. This base lets every scene through.
    /// </summary>
    public class SceneChecker : MonoBehaviour, ISynapseListener<CheckSceneSC>
    {
        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public virtual bool Check(LoadSceneSC parameters)
        {
            return MayEnterScene(parameters);
        }

        /// <summary>
        /// Subclasses override this to refuse a scene; every check reaches it through Check.
        /// </summary>
        protected virtual bool MayEnterScene(LoadSceneSC command)
        {
            return true;
        }

        public virtual void HandleSC(CheckSceneSC sc)
        {
            Transmitter.instance.Send(new SceneVerifiedSC(sc.command, Check(sc.command)));
        }
    }
}

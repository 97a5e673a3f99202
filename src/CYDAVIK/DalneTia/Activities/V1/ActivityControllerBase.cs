using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.UnityAudio.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// Base of an activity's controller. It starts the activity with the scene's navigation
    /// parameters, and gives it the shared bundles, the activity calls and the music. Once the
    /// activity is starting it waits for the views to settle, then says it has started.
    /// </summary>
    public abstract class ActivityControllerBase : MonoBehaviour, ISynapseListener<ArtActivityStartingSC>
    {
        private static readonly Dictionary<BundleType, string> BUNDLE_IDS = new Dictionary<BundleType, string>
        {
            { BundleType.ArtToolbox, "arttoolbox" },
            { BundleType.Background, "activitiesbg" },
            { BundleType.EndDialog, "enddialog" },
            { BundleType.ToolMasks, "toolmasks" }
        };

        protected Dictionary<string, string> m_navigateParameters;
        protected BundleType m_bundlesMask = BundleType.None;
        protected string m_bundleVariant = string.Empty;
        protected ActivityApiHandler m_apiHandler = new ActivityApiHandler();
        protected HandheldType m_deviceType;

        protected virtual void Start()
        {
            OnActivityStarting(SceneLoader.instance.navigateParameters);
        }

        public virtual void OnActivityStarting(Dictionary<string, string> activityStartParameters)
        {
            m_navigateParameters = activityStartParameters;
        }

        public void HandleSC(ArtActivityStartingSC command)
        {
            StartActivityWaiter.BeginWait(this, Facade.instance.view);
        }

        /// <summary>
        /// A request for each shared bundle in the mask.
        /// </summary>
        protected List<BundleLoadRequest> GetCommonRequests()
        {
            List<BundleLoadRequest> requests = new List<BundleLoadRequest>();
            foreach (KeyValuePair<BundleType, string> bundle in BUNDLE_IDS)
            {
                if ((m_bundlesMask & bundle.Key) != 0)
                {
                    requests.Add(new BundleLoadRequest(bundle.Value, m_bundleVariant));
                }
            }
            return requests;
        }

        /// <summary>
        /// The masking tools' grain textures ship with the tools (Resources/ToolMasks), which load
        /// them when the drawing model is made; the ToolMasks bundle only has to be loaded first.
        /// </summary>
        protected void InitializeToolMasksController()
        {
        }

        protected virtual void OnErrorOccured(string error)
        {
            Debug.LogError(GetType().Name + ": activity failed: " + error);
        }

        /// <summary>
        /// Preloads the activity's music as looping background sounds.
        /// </summary>
        protected void InitializeAudio(List<string> musicPaths, bool playOnLoad)
        {
            foreach (string path in musicPaths)
            {
                UnityAudioPlayerController.instance.PreloadSound(new SoundConfigParamObject
                {
                    m_uniqueId = path,
                    m_pathToClip = path,
                    m_groupType = AudioGroupType.BACKGROUND_AUDIO,
                    m_isLooped = true,
                    m_isPlayOnLoad = playOnLoad
                });
            }
        }
    }
}

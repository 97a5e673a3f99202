using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Base of a drawing activity's scene controller, which builds its model and document and hears
    /// when the activity ends.
    /// </summary>
    public class DrawingSceneController : MonoBehaviour, IMonoListener<EndActivityOC>
    {
        /// <summary>
        /// Called from Awake; a subclass sets its scene up here.
        /// </summary>
        public virtual void Init()
        {
        }

        public virtual float HandleOC(EndActivityOC command)
        {
            return 0.0f;
        }
    }
}

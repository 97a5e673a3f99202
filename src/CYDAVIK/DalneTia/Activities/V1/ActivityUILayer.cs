using CYDAVIK.Core.V1.UI;
using UnityEngine;
namespace CYDAVIK.DalneTia.Activities.V1
{
    public class ActivityUILayer : UILayer
    {
        /// <summary>
        /// Exposed read-only so outside code can position or parent to the level selector panel.
        /// </summary>
        [SerializeField] private Transform m_levelSelectorHolder = null; //level selector panel on top of the activity UI layer, use to set indent or reference from outside

        public Transform levelSelectorHolder { get { return m_levelSelectorHolder; } }
    }
}

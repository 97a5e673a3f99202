using UnityEngine;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// A panel that pops in and out. Show plays the in move of m_inDirection and Hide the out move
    /// of m_outDirection; a subclass sets both in its Awake and plays each move with its own tween.
    /// </summary>
    public class PopInMenu : MonoBehaviour
    {
        public enum Direction
        {
            IN_FROM_RIGHT,
            OUT_TO_RIGHT
        }

        protected Direction m_inDirection = Direction.IN_FROM_RIGHT;
        protected Direction m_outDirection = Direction.OUT_TO_RIGHT;

        /// <summary>
        /// Set by the subclass once its directions are set.
        /// </summary>
        protected bool m_isInitialized;

        protected void Awake()
        {
            // Nothing to set up before the subclass sets its directions.
        }

        public virtual void Show()
        {
            if (m_inDirection == Direction.IN_FROM_RIGHT)
            {
                InFromRight();
            }
        }

        public virtual void Hide()
        {
            if (m_outDirection == Direction.OUT_TO_RIGHT)
            {
                OutToRight();
            }
        }

        protected virtual void InFromRight()
        {
        }

        protected virtual void OutToRight()
        {
        }
    }
}

namespace CYDAVIK
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// A tappable part of a page: a click on it runs OnTapAction, which its page sets.
    /// </summary>
    public class PointerEventHandler : MonoBehaviour, IPointerClickHandler
    {
        public Action OnTapAction;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnTapAction != null)
            {
                OnTapAction();
            }
        }
    }
}

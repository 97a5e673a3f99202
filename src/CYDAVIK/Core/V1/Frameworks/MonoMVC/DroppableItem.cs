using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Drop slot that accepts an item only while it has no children.
	/// </summary>
	public class DroppableItem : Selectable,IDropHandler
	{
        [SerializeField][FormerlySerializedAs("onDrop")]
        public DroppedEvent m_OnDrop = new DroppedEvent();
        
        [System.Serializable] public class DroppedEvent : UnityEvent<bool,Transform> {}
        
        public DroppedEvent onDrop
        {
            get { return m_OnDrop; }
            set { m_OnDrop = value; }
        }
        
	    public GameObject item
	    {
	        get
	        {
	            // Any child makes the slot occupied; the first child counts as the held item.
	            if (transform.childCount > 0)
	            {
	                return transform.GetChild(0).gameObject;
	            }
	            return (null);
	        }
	    }
	
	    //Called whenever releasing the mouse click
	    public virtual void OnDrop(PointerEventData eventData)
	    {
	        // Occupied slots ignore drops, and so do drags of anything but a DraggableItem. onDrop
	        // fires before reparenting, so listeners still see the item under its old parent, and
	        // the flag is always true.
	        if (!item && DraggableItem.itemBeingDragged != null)
            {
                if(onDrop != null)
                    onDrop.Invoke(true, DraggableItem.itemBeingDragged.transform);
                // DraggableItem.OnEndDrag then sees the new parent and resets the local position
                // to zero.
                DraggableItem.itemBeingDragged.transform.SetParent(transform, true);
            }
	    }
	}
}

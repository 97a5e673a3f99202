using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Base for shop drags. Subclasses react through DropOnNewContainer and DropBackToOldContainer.
	/// The object must carry a CanvasGroup.
	/// </summary>
	public class DraggableItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
	{
	    /// <summary>
	    /// Shared across all instances. Set for one drag, read by DroppableItem.OnDrop, and null
	    /// again after OnEndDrag.
	    /// </summary>
	    public static GameObject itemBeingDragged;

	    public Vector3 startDragPosition;
	    public Transform itemParent;


    	public void Start ()
	    {
	    }

	    // Called whenever start dragging --> remember the current parent
	    // then when held, becomes draggable
	    public virtual void OnBeginDrag (PointerEventData eventData)
	    {
	        itemBeingDragged = gameObject;
            
	        // OnEndDrag compares against this to tell whether a drop moved the item to another
	        // parent.
	        itemParent = transform.parent;
	        transform.SetParent(itemParent, false);

	        //let raycast make sure that GetComponent<CanvasGroup>().blocksRaycasts = false;
	        //so that when we check it for dropping is shows true which then we
	        //can drop on slots
	        GetComponent<CanvasGroup>().blocksRaycasts = false;
	    }

	    //called through out whole drag progress
	    public virtual void OnDrag(PointerEventData eventData)
	    {
	        //constantly updating positions --> call on every frame
	        transform.position = UI.UILayer.Find().transform.GetComponent<Canvas>()
	            .worldCamera.ScreenToWorldPoint((Vector3) eventData.position + new Vector3(0, 0, 1f));
	    }

	    //called end dragging event, better to call DropOnNewContainer() / DropBackToOldContainer()
	    public virtual void OnEndDrag(PointerEventData eventData)
	    {
	        //if item has changed parent --->
	            //go to new container, different parent transform containers
	        if (transform.parent != itemParent)
	        {
	            //new container to put an item on
	            DropOnNewContainer();

	        }
	        else
	        {
	            //drop back
	            transform.SetParent(itemParent, true);

                DropBackToOldContainer();
	        }

	        //default values, set it here to have all changes
	        transform.localScale = Vector3.one; //when changing parents, scale is always getting 0; set it back
	        // Runs on both paths after the subclass hook, so the item snaps to the origin of
	        // whichever parent it now has.
	        transform.localPosition = new Vector3(0, 0, 0); //opposite there --> resets position to 0, but we can set offset by ourselves in the inspector
	        // Lets the item be picked up again.
	        GetComponent<CanvasGroup>().blocksRaycasts = true; //enable click dragging
	        itemBeingDragged = null; //there is no more such gameobject, means cant be dragged anymore
	    }

	    //drop on new parent
	    public virtual void DropOnNewContainer()
	    {
	    	
	    }

	    //drop back to the old parent
	    public virtual void DropBackToOldContainer()
	    {
	        
	    }
	}
}

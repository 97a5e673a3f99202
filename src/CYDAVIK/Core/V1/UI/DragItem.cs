/*
 * Lets a UI element be dragged, either moving itself or moving a separate drag icon that is
 * reparented under a drag parent, and reports whether it was dropped on one target zone.
 * Initialize must run before any drag, because the handlers read the cached Image and its canvas.
 * OnBeginDrag stores the offset between grab point and item in m_takeDeltaPosition, OnDrag keeps
 * the item at pointer plus that offset, and OnEndDrag raycasts from the offset point, fires
 * DropSuccess or DropFail and puts the icon back. Inside a ScrollRect, the first drag delta
 * decides between taking the item and passing the drag to the ScrollRect, and m_taken carries that
 * choice to the later calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Core.V1.UI
{
	public class DragItem : MonoBehaviour, IBeginDragHandler, IPointerDownHandler, IDragHandler, IPointerClickHandler, IEndDragHandler {
        private const string DRAG_ICON_NAME = "DragIcon";

        private CanvasGroup m_dragIconGroup;
        private Image m_image;
        private Transform m_originalParent;
        private Transform m_dragParent; 
        /// <summary>
        /// The only object that counts as a successful drop; Initialize replaces it on each call.
        /// </summary>
        private GameObject m_targetDropZone;
        /// <summary>
        /// True from a begin drag that took the item until OnEndDrag; while false, drag and
        /// end-drag events go to the ScrollRect.
        /// </summary>
        private bool m_taken;
        private ScrollRect m_scrollRect;

        /// <summary>
        /// World-space offset added to the pointer's world point while dragging, and again at end
        /// drag to place the drop raycast.
        /// </summary>
        private Vector3 m_takeDeltaPosition;
        /// <summary>
        /// Set only by Initialize for scroll elements; while false, every begin drag takes the
        /// item.
        /// </summary>
        private bool m_useTakeDirection;

        public GameObject m_dragIcon;
        public bool m_ScrollElement = false;
        public TakeDirection m_takeDirection = TakeDirection.NONE;
        /// <summary>
        /// NoOffset keeps the grab point under the pointer; Offset places the item at a fixed
        /// offset from the pointer.
        /// </summary>
        public ItemType m_itemType = ItemType.NoOffset;
        
        public delegate void DragDelegate(PointerEventData pointerEvent);
        public enum ItemType {
            NoOffset = 0,
            Offset = 1
        };
        
        public enum TakeDirection {
            NONE = 0,
            UP = 1, 
            RIGHT = 2,
            DOWN = 3,
            LEFT = 4
        };
        
        // event for being dropped on target
        public event DragDelegate DropSuccess;

        // event for being dropped on wrong target
        public event DragDelegate DropFail;

        // event on dragging
        public event DragDelegate Drag;

        // event on begin dragging
        public event DragDelegate StartDrag;

        // event on click
        public event DragDelegate Click;
        
        //event on pointer down
        public event DragDelegate PointerDown;

        // drag parent
        public Transform dragItemParent {
            // Read at each begin drag; if still null when Initialize runs, it becomes the drag
            // icon's current parent.
            set { m_dragParent = value; }
        }
        
        // original parent
        public Transform originalParent {
            get { return m_originalParent; }
        }

        public Image image {
            get { return m_image; }
        }
        
        public Vector3 takeDeltaPosition
        {
            get { return m_takeDeltaPosition; }
        }
        
        //PointerClick
        public void OnPointerClick(PointerEventData pointerEvent)
        {
            if(Click != null)
                Click(pointerEvent);
        }
        
        //PointerDown
        public void OnPointerDown(PointerEventData pointerEvent)
        {
            if(PointerDown != null)
                PointerDown(pointerEvent);
        }
        
        /// <summary>
        /// Non-scroll elements always pass. Otherwise the drag must point mostly along the chosen
        /// direction: for UP, delta (1,3) passes since 3 &gt; 1, while (3,1) fails, and a tie also
        /// fails. NONE never takes.
        /// </summary>
        private bool isTakeDirection(Vector2 delta)
        {
            if (!m_ScrollElement)
                return true;

            switch(m_takeDirection)
            {
                case TakeDirection.NONE:
                    return false;
                case TakeDirection.UP:
                    return delta.y > Mathf.Abs(delta.x);
                case TakeDirection.RIGHT:
                    return delta.x > Mathf.Abs(delta.y);
                case TakeDirection.DOWN:
                    // DOWN needs a negative y that outweighs x: (1,-3) passes, (-3,-1) fails.
                    return delta.y < 0 && Mathf.Abs(delta.y) > Mathf.Abs(delta.x);
                case TakeDirection.LEFT:
                    return delta.x < 0 && Mathf.Abs(delta.x) > Mathf.Abs(delta.y);                    
            }
            
            return false;
        }
        
        // BEGIN DRAG
        public void OnBeginDrag(PointerEventData pointerEvent) {
            // The delta here is the pointer's first movement of the drag, so only that first step
            // decides.
            if(!m_useTakeDirection || isTakeDirection(pointerEvent.delta))
            {
                m_taken = true;

                // The icon group is visible and hit-testable only while dragging; OnEndDrag hides
                // it again.
                if(m_dragIconGroup != null)
                {
                    m_dragIconGroup.alpha = 1f;
                    m_dragIconGroup.interactable = true;
                    m_dragIconGroup.blocksRaycasts = true;
                }
                
                // change image source if target is set
                if(m_dragIcon != null) {
                    // With worldPositionStays false the icon keeps its local values under the new
                    // parent; the item's own image is hidden so only the icon shows.
                    m_dragIcon.transform.SetParent(m_dragParent, false);
                    m_image.enabled = false;
                }
                
                // make correct world conversion
                var cam = m_image.canvas.worldCamera;
                var pos = (Vector3)pointerEvent.position;

                if(cam != null) {
                    pos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 1f));
                }
        
                // NoOffset: icon at (2,3,0) and grab point at (1.5,3,0) give an offset of
                // (0.5,0,0), so the icon does not jump to the pointer.
                if (m_dragIcon != null && m_itemType == ItemType.NoOffset) {
                    m_takeDeltaPosition = m_dragIcon.transform.position - pos;
                }
                else if (m_dragIcon != null && m_itemType == ItemType.Offset ) {
                    m_takeDeltaPosition = new Vector3(0, 0, 0);
                    
                    var rt = GetComponent<RectTransform>();
                    var vPivot = new Vector3(-0.5f, 0.5f, 0f);   
                    // Offset: x is half the width to the left plus 50 more, e.g. sizeDelta.x 200
                    // gives -100 - 50 = -150; y and z stay 0.
                    var positionOffset = new Vector3(rt.sizeDelta.x * vPivot.x - 50, 0, 0);
                    m_takeDeltaPosition = positionOffset;
                }
                else if (m_dragIcon == null && m_itemType == ItemType.NoOffset) {
                    // Without an icon the item itself moves, so its own position sets the offset.
                    m_takeDeltaPosition = transform.position - pos;
                }
                else if (m_dragIcon == null && m_itemType == ItemType.Offset) {
                    m_takeDeltaPosition = new Vector3(0, 0, 0);
                    
                    var rtGO = GetComponent<RectTransform>();
                    
                    var pivot = new Vector3(-0.5f, 0.5f, 0f);   
                    var positionOffsetGO = new Vector3(rtGO.sizeDelta.x * pivot.x - 50, 0, 0);
                    m_takeDeltaPosition = positionOffsetGO;
                }
                
                // sent event
                if(StartDrag != null)
                    StartDrag(pointerEvent);
            }
            else if(m_ScrollElement)
            {
                // The ScrollRect is looked up lazily; if none is found, the element stops counting
                // as a scroll element, so later begin drags take the item.
                if(m_scrollRect == null)
                    m_scrollRect = GetComponentInParent<ScrollRect>();

                if(m_scrollRect != null)
                {
                    // Leaving m_taken false routes the rest of this drag to the ScrollRect.
                    m_taken = false;
                    m_scrollRect.OnBeginDrag(pointerEvent);
                }
                else
                {
                    Debug.Log("Can't find ScrollRect in parent. This is not scroll element anymore");
                    m_ScrollElement = false;
                }
            }
        }
        
        // DRAG
        public void OnDrag(PointerEventData pointerEvent) {
            // The drag is forwarded only when it was not taken and a ScrollRect exists; otherwise
            // the item follows the pointer.
            if(m_ScrollElement && !m_taken && m_scrollRect != null)
                m_scrollRect.OnDrag(pointerEvent);
            else
            {
                // get world point with offset
                var cam = m_image.canvas.worldCamera;
                var pos = (Vector3)pointerEvent.position;

                if(cam != null) {
                    pos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 1f));
                }
                
                // set position
                if(m_dragIcon != null) {
                    // Pointer world point plus the offset from begin drag moves the icon and
                    // leaves the item in place.
                    m_dragIcon.transform.position = pos + m_takeDeltaPosition;
                }
                else {
                    transform.position = pos + m_takeDeltaPosition;
                }
                                
                // sent event
                if(Drag != null)
                    Drag(pointerEvent);
            }
        }
        
        // END DRAG
        public void OnEndDrag(PointerEventData pointerEvent) {
            // A drag that was not taken ends the ScrollRect's drag and skips the drop test.
            if(!m_taken)
            {                
                m_scrollRect.OnEndDrag(pointerEvent);
                return;
            }
            
            m_taken = false;
            
            // get all under pointer gameobjects
            var results = new List<RaycastResult>();
            
            ///
            // START CORRECTION
            ///
            
            var firstPointerEventPosition = pointerEvent.position;
            
            // calculate old world position and correct it by delta on begin
            var cam = m_image.canvas.worldCamera;
            // Raycasts from where the dragged item sits, not from the finger. The finger's world
            // point plus the grab offset is turned back into screen space. Since
            // firstPointerEventPosition equals the current position, the sum below is just
            // screenPos in x and y. The drop handlers receive this changed position. As in
            // OnBeginDrag, with no world camera screen pixels are the positions.
            var worldPos = (Vector3)pointerEvent.position;
            if(cam != null) {
                // 1 unit in front of the camera, where OnBeginDrag measured the grab offset
                worldPos = cam.ScreenToWorldPoint(new Vector3(pointerEvent.position.x, pointerEvent.position.y, 1f));
            }
            // The offset's z is dropped so worldPos keeps the one-unit depth before it is turned
            // back into a screen point.
            worldPos = worldPos + new Vector3(m_takeDeltaPosition.x, m_takeDeltaPosition.y, 0);
            
            // convert back to screen point
            var screenPos = cam != null ? cam.WorldToScreenPoint(worldPos) : worldPos;

            // add difference to raycast origin
            pointerEvent.position = pointerEvent.position + new Vector2(screenPos.x - firstPointerEventPosition.x, screenPos.y - firstPointerEventPosition.y);
            
            ///
            // END CORRECTION
            ///

            // calculate collision objects
            EventSystem.current.RaycastAll(pointerEvent, results);
                        
            // check if we collide with drop zone
            var hitTargetDropZone = false;
            
            // Only the configured target zone is looked for among the raycast hits; other hits are
            // ignored.
            foreach(RaycastResult result in results) {
                if(result.gameObject == m_targetDropZone) {
                    // A hit only counts as success when DropSuccess has listeners; with none, the
                    // drop is treated as a failure and DropFail fires.
                    if(DropSuccess != null) {
                        hitTargetDropZone = true;
                        DropSuccess(pointerEvent);
                    }
                    
                    // Stopping at the first match means DropSuccess fires at most once per drop.
                    break;
                }
            }
            
            // hit nothing turn visibility back on
            if(!hitTargetDropZone) {
                // reset
                m_image.enabled = true;                                
                // On failure the item's image is shown again; on success it stays as the drag left
                // it, so listeners decide how to show the result.
                if(DropFail != null)
                    DropFail(pointerEvent);
            }
            
            // revert drag image to be child of item and have go back to origin
            if(m_dragIcon != null) {
                // The icon returns under the item and is placed at the item's position, whatever
                // the drop outcome.
                m_dragIcon.transform.SetParent(transform, false);
                m_dragIcon.transform.position = transform.position;
            }
            
            if(m_dragIconGroup != null)
            {
                // The icon group is hidden and stops catching clicks after each taken drag.
                m_dragIconGroup.alpha = 0f;
                m_dragIconGroup.interactable = false;
                m_dragIconGroup.blocksRaycasts = false;
            }
        }
        
        // INITIALIZE
        public void Initialize(GameObject targetDropZone, GameObject startDropZone) {
            // get drop zone
            m_targetDropZone = targetDropZone;

            // get image
            if(m_image == null) {
                // Cached references survive repeated Initialize calls; only the drop zone is
                // replaced each time.
                m_image = gameObject.GetComponent<Image>();
            }            
            
            // get drag icon group
            if(m_dragIconGroup == null && m_dragIcon != null)
            {
                // The icon starts hidden and does not block raycasts until a drag takes it.
                m_dragIconGroup = m_dragIcon.GetComponent<CanvasGroup>();
                
                if(m_dragIconGroup != null)
                {
                    m_dragIconGroup.alpha = 0f;
                    m_dragIconGroup.interactable = false;
                    m_dragIconGroup.blocksRaycasts = false;
                }
            }
            
            // get drag image parent
            if(m_dragIcon != null) {
                // A drag parent set earlier through dragItemParent is kept.
                m_dragParent = (m_dragParent == null) ? m_dragIcon.transform.parent : m_dragParent;
            }
            
            // check is scroll element
            if(m_ScrollElement)
            {
                m_taken = false;
                // The first drag delta then decides between taking the item and scrolling.
                m_useTakeDirection = true;
                // The ScrollRect is found once here; OnBeginDrag looks again only if this returned
                // null.
                m_scrollRect = GetComponentInParent<ScrollRect>();
            }
        }
        
        // SCALE DRAG IMG
        public void ScaleDragImage(Vector2 scale) {            
            // get image reference
            var img = m_dragIcon.GetComponent<Image>();
                        
            // change scale
            if(img != null)
                img.rectTransform.sizeDelta = scale;
        }
        
        // SET NORMAL IMAGE
        public void SetNormalImage(Sprite sprite, Material material = null) {
            // Needs Initialize to have cached m_image first.
            m_image.sprite = sprite;
            
            if(material != null)
                m_image.material = material;
        }
        
        // SET ANGLE
        public void SetAngle(float angle)
        {
            // set root angle
            transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
            
            // set drag angle
            if (m_dragIcon != null) m_dragIcon.transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
        }
        
        // SET DRAG IMAGE
        public void SetDragImage(Sprite sprite, Material material = null) {
            // get image
            var img = m_dragIcon.GetComponent<Image>();
            // The drag icon must carry an Image component here.
            img.sprite = sprite;
            
            if(material != null)
                img.material = material;
        }
        
        /// <summary>
        /// When the app pauses mid-drag, restores the item image and puts the icon back under the
        /// item, hidden.
        /// </summary>
        void OnApplicationPause(bool isPaused) {
            // No icon, or an icon already under the item, means there is nothing to restore.
            if(m_dragIcon == null || m_dragIcon.transform.parent == transform) {
                return;
            }

            if(isPaused == true) {
                m_image.enabled = true;                                
                
                if(m_dragIcon != null) {
                    m_dragIcon.transform.SetParent(transform, false);
                    m_dragIcon.transform.position = transform.position;
                }
            
                if(m_dragIconGroup != null)
                {
                    m_dragIconGroup.alpha = 0f;
                    m_dragIconGroup.interactable = false;
                    m_dragIconGroup.blocksRaycasts = false;
                }
            }
        }
    }
}

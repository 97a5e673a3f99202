using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// 3D counterpart of DragItem using a MeshRenderer. It has no scroll handling and no grab
    /// offset. Initialize must run first, since the renderer, filter, collider and drop target are
    /// assigned there.
    /// </summary>
    public class DragMesh : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerClickHandler, IEndDragHandler {
        private const string DRAG_ICON_NAME = "DragIcon";

        private CanvasGroup m_dragIconGroup;
        private MeshRenderer m_mesh;
        private MeshFilter m_meshFilter;
        private MeshCollider m_meshCollider;
        private Transform m_originalParent;
        private Transform m_dragParent; 
        private GameObject m_targetDropZone;

        public GameObject m_dragIcon;
        
        public delegate void DragDelegate(PointerEventData pointerEvent);
        
        // event for being dropped on target
        public event DragDelegate DropSuccess;

        // event for being dropped on wrong target
        public event DragDelegate DropFail;

        // event on dragging
        public event DragDelegate Drag;

        // event on click
        public event DragDelegate Click;

        // drag parent
        public Transform dragItemParent {
            set { m_dragParent = value; }
        }
        
        // original parent
        public Transform originalParent {
            get { return m_originalParent; }
        }

        public MeshRenderer mesh {
            get { return m_mesh; }
        }
        
        //PointerClick
        public void OnPointerClick(PointerEventData pointerEvent)
        {
            if(Click != null)
                Click(pointerEvent);
        }
        
        // BEGIN DRAG
        public void OnBeginDrag(PointerEventData pointerEvent) {
            print("Begin drag");
            
            if(m_dragIconGroup != null)
            {
                m_dragIconGroup.alpha = 1f;
                m_dragIconGroup.interactable = true;
                m_dragIconGroup.blocksRaycasts = true;
            }
            
            // change image source if target is set
            if(m_dragIcon != null) {
                // Default SetParent keeps the icon's world position, rotation and scale under the
                // drag parent.
                m_dragIcon.transform.SetParent(m_dragParent);
                // Shown again only when a drop misses.
                m_mesh.enabled = false;
            }
        }
        
        // DRAG
        public void OnDrag(PointerEventData pointerEvent) {
            // The pointer is projected through the main camera at the item's depth, with no grab
            // offset.
            var cam = Camera.main;
            var pos = cam.ScreenToWorldPoint(new Vector3(pointerEvent.position.x, pointerEvent.position.y, cam.WorldToScreenPoint(transform.position).z));

            // set position
            if(m_dragIcon != null) {
                m_dragIcon.transform.position = pos;
            }
            else {
                transform.position = pos;
            }
            
            // sent event
            if(Drag != null)
                Drag(pointerEvent);
        }
        
        // END DRAG
        public void OnEndDrag(PointerEventData pointerEvent) {
            // get all under pointer gameobjects
            var results = new List<RaycastResult>();
            // Raycasts from the raw pointer position.
            EventSystem.current.RaycastAll(pointerEvent, results);
            
            // check if we collide with drop zone
            var hitTargetDropZone = false;
            foreach(RaycastResult result in results) {
                if(result.gameObject == m_targetDropZone) {
                    // A hit counts as success only with a DropSuccess subscriber; otherwise
                    // DropFail fires.
                    if(DropSuccess != null) {
                        hitTargetDropZone = true;
                        DropSuccess(pointerEvent);
                    }
                    
                    break;
                }
            }
            
            // hit nothing turn visibility back on
            if(!hitTargetDropZone) {
                // reset
                m_mesh.enabled = true;                                
                if(DropFail != null)
                    DropFail(pointerEvent);
            }
            
            // revert drag image to be child of item and have go back to origin
            if(m_dragIcon != null) {
                // worldPositionStays true keeps the icon's world scale when it returns under the
                // item.
                m_dragIcon.transform.SetParent(transform, true);
                m_dragIcon.transform.position = transform.position;
            }
            
            if(m_dragIconGroup != null)
            {
                m_dragIconGroup.alpha = 0f;
                m_dragIconGroup.interactable = false;
                m_dragIconGroup.blocksRaycasts = false;
            }
        }
        
        // INITIALIZE
        public void Initialize(GameObject targetDropZone, GameObject startDropZone) {
            // get drop zone
            m_targetDropZone = targetDropZone;

            // get mesh
            if(m_mesh == null) {
                // The Set and Scale methods rely on these lookups and need the components present
                // on this object.
                m_mesh = gameObject.GetComponent<MeshRenderer>();                
            }
            
            if(m_meshFilter == null) {
                m_meshFilter = gameObject.GetComponent<MeshFilter>();                
            }
            
            if(m_meshCollider == null) {
                m_meshCollider = gameObject.GetComponent<MeshCollider>();                
            }            
            
            // get drag icon group
            if(m_dragIconGroup == null && m_dragIcon != null)
            {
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
                m_dragParent = (m_dragParent == null) ? m_dragIcon.transform.parent : m_dragParent;
            }
        }
        
        // SCALE IMG
        public void ScaleNormalMesh(Vector3 scale) {            
            // get mesh reference
            m_mesh.transform.localScale = scale;            
        }        
        
        // SCALE DRAG IMG
        public void ScaleDragMesh(Vector3 scale) {            
            // get mesh reference
            m_dragIcon.transform.localScale = scale;
        }
        
        // SET IMAGE
        public void SetNormalMesh(Material mat, Mesh mesh) {
            // Change object mesh
            m_meshFilter.mesh = mesh;
            // The collider gets the same mesh, so raycasts follow the new shape.
            m_meshCollider.sharedMesh = mesh;
            m_mesh.material = mat;
        }
        
        // SET DRAG IMAGE
        public void SetDragMesh(Material mat, Mesh mesh) {
            // UPDATE
            var m = m_dragIcon.GetComponent<MeshFilter>();            
            m.mesh = mesh;
            // Requires the icon to carry a MeshFilter, a Renderer and a MeshCollider; GetComponent
            // returns null for any that are missing.
            m_dragIcon.GetComponent<Renderer>().material = mat;
            m_dragIcon.GetComponent<MeshCollider>().sharedMesh = mesh;
        }
    }
}

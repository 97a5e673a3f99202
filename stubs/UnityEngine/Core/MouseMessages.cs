// Stand-in for Unity's collider mouse messages: each frame, before Update, the top-most active object whose enabled collider lies under the mouse hears OnMouseEnter, OnMouseOver and OnMouseExit, and the one pressed OnMouseDown, OnMouseDrag and OnMouseUp.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        static GameObject s_mouseOver;
        static GameObject s_mousePressed;

        // A collider's bounds are its object's rect, since the one collider type the app uses, MeshCollider, has no size of its own.
        static void SendMouseMessages()
        {
            GameObject hit = EventSystem.Under(Input.mousePosition, go => go.GetComponents<Collider>().Any(c => c.enabled)).FirstOrDefault();
            if (Input.GetMouseButtonDown(0))
            {
                s_mousePressed = hit;
                MouseMessage(hit, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0))
            {
                MouseMessage(s_mousePressed, "OnMouseDrag");
            }
            else if (s_mousePressed != null)
            {
                MouseMessage(s_mousePressed, "OnMouseUp");
                s_mousePressed = null;
            }
            if (hit != s_mouseOver)
            {
                MouseMessage(s_mouseOver, "OnMouseExit");
                MouseMessage(hit, "OnMouseEnter");
                s_mouseOver = hit;
            }
            MouseMessage(hit, "OnMouseOver");
        }

        static void MouseMessage(GameObject target, string message)
        {
            if (target != null && target.activeInHierarchy)
            {
                target.SendMessage(message);
            }
        }
    }
}

/*
 * Rotates the object about its forward axis as the pointer is dragged around the object's
 * position. The angle is measured from where the drag began and applied on top of the rotation
 * captured in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestGizmo : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Quaternion originalRotation;
    float startAngle;
    float angle;
    Vector2 pos;

    // Use this for initialization
    public void Start()
    {
        originalRotation = transform.rotation;
    }

    public void OnBeginDrag(PointerEventData ped)
    {
        InputIsDown(ped);
    }

    public void OnDrag(PointerEventData ped)
    {
        InputIsHeld(ped);
    }

    public void OnEndDrag(PointerEventData ped)
    {
        angle = 0;
        startAngle = 0;
    }

    public void InputIsDown(PointerEventData ped)
    {
        pos = (Vector2)transform.position;
        Vector2 mouse = ped.position;
        Vector2 dir = mouse - pos;
        // OnEndDrag zeroes angle, so startAngle is just the pointer's bearing. Each drag is
        // therefore measured from the Start rotation.
        startAngle = Mathf.Atan2(dir.y, dir.x) - angle * Mathf.Deg2Rad;
    }

    public void InputIsHeld(PointerEventData ped)
    {
        Vector2 mouse = ped.position;
        Vector2 dir = mouse - pos;
        // Treats transform.position as screen coordinates, the same space as the pointer position.
        angle = (Mathf.Atan2(dir.y, dir.x) - startAngle) * Mathf.Rad2Deg;

        Quaternion dragRotation = Quaternion.AngleAxis(angle, transform.forward);
        dragRotation.y = 0;

        // Keeps only the z Euler angle. Example: a pointer moving from bearing 0° to 90° gives
        // angle 90, a 90° turn about z.
        dragRotation.eulerAngles = new Vector3(0, 0, dragRotation.eulerAngles.z);

        transform.rotation = originalRotation * dragRotation;
    }
}

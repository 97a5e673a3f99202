using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from what the host sets up: a fresh player with the first scene's objects.
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Boot();
    }

    // The top-most object a raycast finds at that point of the screen.
    protected static GameObject HitAt(Vector2 position)
    {
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = position }, hits);
        Assert.True(hits.Count > 0, "nothing at " + position);
        return hits[0].gameObject;
    }

    // The screen rect a UI object covers.
    protected static Rect ScreenRect(Component ui)
    {
        Vector3[] corners = new Vector3[4];
        ((RectTransform)ui.transform).GetWorldCorners(corners);
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }

    // A tap at the centre of the target's rect, as the EventSystem finds it: the click handler of the top hit there must be the target.
    protected static void Click(GameObject target)
    {
        Assert.True(target.transform is RectTransform, target.name + " has no rect");
        Vector2 centre = ScreenRect(target.transform).center;
        GameObject hit = HitAt(centre);
        Transform handler = hit.transform;
        while (handler != null && handler.GetComponent<IPointerClickHandler>() == null)
        {
            handler = handler.parent;
        }
        Assert.True(handler == target.transform, target.name + " lies under " + hit.name);
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = centre }, ExecuteEvents.pointerClickHandler);
    }
}

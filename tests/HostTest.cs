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

    // A tap at the centre of the target's rect, as the EventSystem finds it: the click handler of the top hit there must be the target.
    protected static void Click(GameObject target)
    {
        Vector3[] corners = new Vector3[4];
        RectTransform rect = target.transform as RectTransform;
        Assert.True(rect != null, target.name + " has no rect");
        rect.GetWorldCorners(corners);
        PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f) };
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, hits);
        Assert.True(hits.Count > 0, "nothing at " + target.name);
        Transform handler = hits[0].gameObject.transform;
        while (handler != null && handler.GetComponent<IPointerClickHandler>() == null)
        {
            handler = handler.parent;
        }
        Assert.True(handler == target.transform, target.name + " lies under " + hits[0].gameObject.name);
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
    }
}

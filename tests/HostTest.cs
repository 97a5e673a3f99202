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

    // A click as the host's pointer sends it.
    protected static void Click(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}

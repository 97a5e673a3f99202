using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

// Stands where the app's other listeners would: records every Synapse command sent while it is live.
public class Recorder : MonoBehaviour, ISynapseListener<SynapseCommand>
{
    public readonly List<SynapseCommand> received = new List<SynapseCommand>();

    public void HandleSC(SynapseCommand command)
    {
        received.Add(command);
    }

    public static Recorder Create()
    {
        GameObject go = new GameObject("Recorder");
        Object.DontDestroyOnLoad(go);
        return go.AddComponent<Recorder>();
    }
}

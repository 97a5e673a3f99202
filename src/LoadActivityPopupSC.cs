/*
 * Synapse command carrying only an activity type string, set at construction.
 */
using CYDAVIK.Core.Synapse.V1;

public class LoadActivityPopupSC : SynapseCommand
{
    public string m_activityType;

    public LoadActivityPopupSC(string activityType)
    {
        m_activityType = activityType;
    }
}

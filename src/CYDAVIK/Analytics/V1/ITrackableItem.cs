namespace CYDAVIK.Analytics.V1
{
    /// <summary>
    /// Something on screen whose use is tracked under its analytics id.
    /// </summary>
    public interface ITrackableItem
    {
        AnalyticsEventTypeEnum eventType { get; }

        string analyticsId { get; set; }

        void Track();
    }
}

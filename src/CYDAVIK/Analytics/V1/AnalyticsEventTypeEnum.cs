namespace CYDAVIK.Analytics.V1
{
    /// <summary>
    /// The kind of event a tracked item logs.
    /// </summary>
    public enum AnalyticsEventTypeEnum
    {
        CLICK
    }
}

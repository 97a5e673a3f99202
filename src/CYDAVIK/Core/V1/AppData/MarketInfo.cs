namespace CYDAVIK.Core.V1.AppData
{
    /// <summary>
    /// The market a build is made for.
    /// </summary>
    public enum MarketInfo
    {
        CN,
        INTERNATIONAL,
        US
    }
}

namespace CYDAVIK.Core.V1.Utils
{
    /// <summary>
    /// Where the build's market is: the US, or anywhere else.
    /// </summary>
    public enum MarketLocation
    {
        US,
        INTERNATIONAL
    }
}

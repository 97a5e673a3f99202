namespace CYDAVIK.Assets.V2
{
    /// <summary>
    /// A page loader whose page is loaded once and then refreshed in place.
    /// </summary>
    public abstract class DynamicBasePageLoader : BasePageLoader
    {
    }
}

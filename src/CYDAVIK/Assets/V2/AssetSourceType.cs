namespace CYDAVIK.Assets.V2
{
    /// <summary>
    /// Where a page's main view comes from: an asset bundle, or Resources, which are always in the
    /// build.
    /// </summary>
    public enum AssetSourceType
    {
        ASSET_BUNDLE,
        RESOURCES_ALWAYS_IN_BUILD
    }
}

namespace CYDAVIK.Assets.V2
{
    /// <summary>
    /// What BundleStorage was asked for: the bundle and the asset in it.
    /// </summary>
    public class AssetBundleRequest
    {
        public string bundleName;
        public string assetName;

        public AssetBundleRequest(string bundleName, string assetName)
        {
            this.bundleName = bundleName;
            this.assetName = assetName;
        }
    }
}

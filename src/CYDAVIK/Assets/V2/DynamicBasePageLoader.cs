namespace CYDAVIK.Assets.V2
{
    using UnityEngine;

    /// <summary>
    /// A page loader whose page is loaded once and then refreshed in place: m_gameObjectInstance is
    /// the page, and ExtractAdditionalAssets swaps its additional content for the one
    /// m_additionalContentJson names now. The page's view comes from m_mainUIAssetSource.
    /// </summary>
    public abstract class DynamicBasePageLoader : BasePageLoader
    {
        protected AssetSourceType m_mainUIAssetSource;
        protected GameObject m_gameObjectInstance;

        private GameObject m_additionalContent;

        internal AssetSourceType mainUIAssetSource
        {
            get { return m_mainUIAssetSource; }
        }

        internal override void AddAdditionalContent(GameObject page)
        {
            m_gameObjectInstance = page;
            ExtractAdditionalAssets();
        }

        protected void ExtractAdditionalAssets()
        {
            if (m_additionalContent != null)
            {
                Destroy(m_additionalContent);
            }
            m_additionalContent = InstantiateAdditionalContent(m_gameObjectInstance);
        }
    }
}

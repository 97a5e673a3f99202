namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// One asset bundle to load: its id and variant.
    /// </summary>
    public class BundleLoadRequest
    {
        public string m_bundleId;
        public string m_variant;

        public BundleLoadRequest(string bundleId, string variant)
        {
            m_bundleId = bundleId;
            m_variant = variant;
        }

        /// <summary>
        /// The bundle's folder name: its id, with the variant as an extension when there is one.
        /// </summary>
        public string bundleName
        {
            get { return string.IsNullOrEmpty(m_variant) ? m_bundleId : m_bundleId + "." + m_variant; }
        }
    }
}

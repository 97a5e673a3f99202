namespace CYDAVIK.Assets.V2
{
    using UnityEngine;

    /// <summary>
    /// Base of the components that load a page through BundleStorage and put its controller on it.
    /// </summary>
    public abstract class BasePageLoader : MonoBehaviour
    {
        /// <summary>
        /// The Resources path of a prefab that BundleStorage adds under each object it loads for
        /// this loader; empty for none.
        /// </summary>
        protected string m_additionalContentJson;

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// The page's controller: the T on the object, added when the object has none.
        /// </summary>
        protected T InitControllerOfType<T>(GameObject obj) where T : Component
        {
            T controller = obj.GetComponent<T>();
            return controller != null ? controller : obj.AddComponent<T>();
        }

        internal virtual void AddAdditionalContent(GameObject page)
        {
            InstantiateAdditionalContent(page);
        }

        /// <summary>
        /// The additional content put under the page, or null when there is none.
        /// </summary>
        protected GameObject InstantiateAdditionalContent(GameObject page)
        {
            if (string.IsNullOrEmpty(m_additionalContentJson))
            {
                return null;
            }
            Object content = Resources.Load(m_additionalContentJson);
            if (content == null)
            {
                Debug.LogWarning("No additional content at " + m_additionalContentJson);
                return null;
            }
            return (GameObject)Instantiate(content, page.transform, false);
        }
    }
}

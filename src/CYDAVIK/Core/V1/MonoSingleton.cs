namespace CYDAVIK.Core.V1
{
    using UnityEngine;

    /// <summary>
    /// An app-wide component: the first one awake, or one its first caller creates, is the
    /// instance, and it survives scene loads.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T m_instance;

        public static T instance
        {
            get
            {
                if (m_instance == null)
                {
                    T found = FindObjectOfType<T>();
                    m_instance = found != null ? found : new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return m_instance;
            }
        }

        protected virtual void Awake()
        {
            if (m_instance == null)
            {
                m_instance = (T)this;
            }
            DontDestroyOnLoad(gameObject);
        }
    }
}

namespace CYDAVIK.Pages.V1
{
    using UnityEngine;

    /// <summary>
    /// Base of the page controllers. At Start the page hands each PointerEventHandler under it,
    /// inactive ones included, to SetupPointerEventHandler, where the page gives it its action; a
    /// page that starts otherwise registers its buttons with AddHandlerToAndRegisterButtons.
    /// </summary>
    public abstract class BasePage : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
            foreach (PointerEventHandler handler in GetComponentsInChildren<PointerEventHandler>(true))
            {
                SetupPointerEventHandler(handler.gameObject, handler);
            }
        }

        protected virtual void SetupPointerEventHandler(GameObject child, PointerEventHandler pointerEventHandler)
        {
        }

        /// <summary>
        /// Hands each child of the object at parentPath to SetupPointerEventHandler, giving it a
        /// PointerEventHandler when it has none.
        /// </summary>
        protected void AddHandlerToAndRegisterButtons(string parentPath)
        {
            Transform parent = transform.Find(parentPath);
            if (parent == null)
            {
                Debug.LogError(GetType().Name + ": nothing at " + parentPath);
                return;
            }
            foreach (Transform child in parent)
            {
                PointerEventHandler handler = child.GetComponent<PointerEventHandler>();
                if (handler == null)
                {
                    handler = child.gameObject.AddComponent<PointerEventHandler>();
                }
                SetupPointerEventHandler(child.gameObject, handler);
            }
        }
    }
}

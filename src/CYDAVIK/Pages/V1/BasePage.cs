namespace CYDAVIK.Pages.V1
{
    using UnityEngine;

    /// <summary>
    /// Base of the page controllers. At Start the page hands each PointerEventHandler under it,
    /// inactive ones included, to SetupPointerEventHandler, where the page gives it its action.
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
    }
}

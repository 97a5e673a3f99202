namespace CYDAVIK.Core.V1.UI
{
    using UnityEngine;

    /// <summary>
    /// A popup window shown over the UI layer. It raises LoseFocus when it closes.
    /// </summary>
    public class Modal : MonoBehaviour
    {
        public event System.Action LoseFocus;

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            if (LoseFocus != null)
            {
                LoseFocus();
            }
            Destroy(gameObject);
        }
    }
}

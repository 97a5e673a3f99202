using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// Scene-wide UI host, located by its GameObject name. It counts open modals so the shared
    /// modal canvas stays active while any of them is open.
    /// </summary>
    public class UILayer : MonoBehaviour
    {
        public static readonly string CONTAINER_NAME = "UILayer";
        /// <summary>
        /// The current Modal window displayed by the UILayer. There should only be ONE Modal window displayed at the
        /// same time.
        /// </summary>
        [SerializeField]
        private GameObject m_modalCanvas;
        [SerializeField]
        private Button m_backButton;

        public GameObject modalCanvas
        {
            get { return m_modalCanvas; }
        }

        /// <summary>
        /// The rotation gizmo shown in the UI Layer.
        /// </summary>
        protected RotationGizmo m_rotationGizmo;

        /// <summary>
        /// The rotation gizmo.
        /// </summary>
        /// <value>The rotation gizmo.</value>
        public RotationGizmo rotationGizmo
        {
            get
            {
                if (m_rotationGizmo == null)
                {
                    m_rotationGizmo = RotationGizmo.Create();
                }
                return m_rotationGizmo;
            }
        }

        /// <summary>
        /// This counter is updated as a workaround for GAF and DOTWEEN not playing well. When a modal window is closed, the
        /// GameObject is deactivted. However, when setting the alpha value back to 0 the gameobject is 
        /// reactivated, and the modal window will not be seen. Thus, you need to conform whether the modal windows are
        /// closed and only have the canvas set to inactive if all modal windows have been closed. 
        /// </summary>
        private int m_modalWindowsCounter;

        /// <summary>
        /// Searches the scene for a UILayer in the scene.
        /// </summary>
        /// <returns></returns>
        public static UILayer Find()
        {
            // GameObject.Find returns only active objects. The name is set in Awake, so this
            // returns null before that Awake has run or while the layer is inactive.
            GameObject uiLayerObj = GameObject.Find(UILayer.CONTAINER_NAME);
            UILayer uiLayer = null;
            if (uiLayerObj != null)
            {
                uiLayer = uiLayerObj.GetComponent<UILayer>();
            }
            return uiLayer;
        }

        /// <summary>
        /// Each call adds one to the count and subscribes once more. Showing the same modal twice
        /// without it losing focus in between counts it twice.
        /// </summary>
        public void ShowModal(Modal modal)
        {
            this.modalCanvas.SetActive(true);
            m_modalWindowsCounter++;
            modal.LoseFocus += OnModalDisable;
        }

        public void ShowModal(Modal modal, float delay)
        {
            // Unlike the immediate overload, the delayed path calls modal.Show() itself before
            // counting the modal.
            StartCoroutine(ModalDelay(delay, modal, (x) => { ShowModal(x); }));
        }

        public IEnumerator ModalDelay(float t, Modal modal, System.Action<Modal> action)
        {
            yield return new WaitForSeconds(t);
            // With a null action the modal is neither shown nor counted.
            if (action != null)
            {
                modal.Show();
                action(modal);
            }
        }

        public void SetBackButtonTexture(Texture2D tex)
        {
            if (m_backButton == null || m_backButton.image == null)
            {
                return;
            }
            // Only a sprite made here is destroyed; the one the button starts with is an asset.
            if (m_backButton != null && m_backButton.image != null && m_backButton.image.sprite != null && m_backButton.image.sprite.name == "backbuttonsprite")
            {
                // The outgoing sprite's texture is destroyed as well, so a texture passed to an
                // earlier call must not be used elsewhere once this runs again.
                Destroy(m_backButton.image.sprite.texture);
                Destroy(m_backButton.image.sprite);
            }
            // A pivot of Vector2.zero is the bottom-left corner.
            m_backButton.image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            m_backButton.image.sprite.name = "backbuttonsprite";
        }

        void Awake()
        {
            if (m_backButton != null)
            {
                m_backButton.onClick.AddListener(OnClick);
            }
            // Renaming the object is what lets Find locate this layer.
            gameObject.name = CONTAINER_NAME;
            // m_modalCanvas must be assigned. It stays hidden until ShowModal.
            m_modalCanvas.SetActive(false);
        }

        private void OnClick()
        {
            var scene = SceneManager.GetActiveScene();
            // LoadScene completes on the next frame, so the active scene is still 0 when the
            // second check runs, and one click switches scenes only once.
            if (scene.buildIndex == 0) SceneManager.LoadScene(1);
            if (SceneManager.GetActiveScene().buildIndex == 1) SceneManager.LoadScene(0);
        }

        private void OnModalDisable()
        {
            // The count is decremented first. For example, with 2 open and one closing, the count
            // becomes 1 and the canvas stays active.
            m_modalCanvas.SetActive((--m_modalWindowsCounter) > 0);
        }
    }

}

/*
 * Wires a UI layer's background image and back button to the native back action and to their
 * artwork. Start fills either serialized reference left empty by looking up a child named
 * "Background" or "BackButton" under UILayer.Find(), then adds the click handler, which sends
 * NativeBackButtonPressedSC through Transmitter; OnDestroy removes that listener again. Initialize
 * loads both textures from Resources and passes them to SetBackButton and SetBackground, which
 * each destroy the old sprite before building a full-texture sprite with a centered pivot.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.UI;
namespace CYDAVIK.Art.V1
{
    public class BackgroundController : MonoBehaviour
    {
        public const string BACKGROUND_NAME = "Background";
        public const string BACKBUTTON_NAME = "BackButton";

        public const string BACKGROUND_TEXTURE_NAME = "bg_pattern_icons";
        public const string BACKBUTTON_TEXTURE_NAME = "backbutton_puzzle";
        public const string BUNDLE_ID = "activitiesbg";

        [SerializeField]
        private Image m_background = null;

        [SerializeField]
        private Button m_backButton = null;

        private void Start()
        {
            UILayer uilayer = UILayer.Find();
            if (m_background == null)
            {
                var background = uilayer.transform.FindChild(BACKGROUND_NAME);
                if (background != null)
                {
                    m_background = background.gameObject.GetComponent<Image>();
                }
            }

            if (m_backButton == null)
            {
                var backButton = uilayer.transform.FindChild(BACKBUTTON_NAME);
                if (backButton != null)
                {
                    m_backButton = backButton.gameObject.GetComponent<Button>();
                }
            }

            // Added after both lookups, so a button found by name gets the listener just as a
            // serialized one does.
            m_backButton.onClick.AddListener(OnBackButtonClick);
        }

        private void OnDestroy()
        {
            m_backButton.onClick.RemoveListener(OnBackButtonClick);
        }

        private void OnBackButtonClick()
        {
            Transmitter.instance.Send(new NativeBackButtonPressedSC());
        }

        private void SetBackground(Texture2D tex)
        {
            if (m_background != null)
            {
                DestroySprite(m_background.sprite);
            }


            m_background.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            // The prefix plus the texture name tells the background sprite apart from the
            // "backbutton_" sprite.
            m_background.sprite.name = "background_" + tex.name;

            // Resets any earlier scaling so the new sprite shows at scale 1.
            m_background.gameObject.transform.localScale = Vector3.one;
        }

        private void SetBackButton(Texture2D tex)
        {
            if (m_backButton != null)
            {
                DestroySprite(m_backButton.image.sprite);
            }

            m_backButton.image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            m_backButton.image.sprite.name = "backbutton_" + tex.name;
            // Moving the button to the end of its sibling list draws it after its siblings, so it
            // stays on top.
            m_backButton.transform.SetAsLastSibling();
        }

        private void DestroySprite(Sprite sprite)
        {
            if (sprite != null)
            {
                // The texture is destroyed together with the sprite, so a texture given to these
                // setters is destroyed when its sprite is later replaced.
                Destroy(sprite.texture);
                Destroy(sprite);
            }
        }

        private void Initialize()
        {
            Texture2D background = null;
            Texture2D backbutton = null;

            background = Resources.Load<Texture2D>(BACKGROUND_TEXTURE_NAME);
            backbutton = Resources.Load<Texture2D>(BACKBUTTON_TEXTURE_NAME);

            SetBackButton(backbutton);
            SetBackground(background);
        }
    }

}

/*
 * Shows a level-selection modal with a title, message and preview image, built from a
 * device-specific prefab under Resources. Create keeps one shared instance in the static modalGo:
 * it instantiates the prefab on first use and reuses it afterwards. Each call rewrites the text,
 * callbacks and preview sprite, but only the first call shifts the modal down by half the level
 * selector's height. The modal is returned hidden, so the caller must show it. When the object is
 * destroyed, the preview sprite and its texture are destroyed too.
 */
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.V1.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.UI
{
  public sealed class LevelSelectModal : Modal
  {
    public class LevelSelectParameters : Modal.Parameters
    {
      public string m_prefabName;           // Prefab name, if desired
      public Texture2D m_image;                              // Image to display
      public LevelSelectorView m_view;
    }

    public static readonly string PREFAB_NAME = "LevelSelectModal";

    [SerializeField]
    TextButton m_cancelButton;
    [SerializeField]
    Image m_previewImage;

    public static GameObject modalGo;
    protected override void Awake()
    {
      base.Awake();
      m_cancelButton.onClick.AddListener(OnCancelButton);
    }

    /// <summary>
    /// Creates the modal.
    /// </summary>
    public static LevelSelectModal Create(UILayer uiLayer, object parameters)
    {
      // The parameters must be a LevelSelectParameters with m_image set, because both are
      // dereferenced below without a null check.
      LevelSelectParameters modalParams = parameters as LevelSelectParameters;

      // Setup default options
      modalParams.m_prefabName = !string.IsNullOrEmpty(modalParams.m_prefabName) ? modalParams.m_prefabName : PREFAB_NAME;

      bool needsLayout = false;

      // Only the first call instantiates and lays out the modal. Later calls reuse the same
      // object, so a different m_prefabName has no effect after the first creation.
      if (modalGo == null)
      {
        needsLayout = true;

        UnityEngine.Object prefab;
        string resourcePath = "Phone/";
        if (QualityManager.GetDeviceType() == HandheldType.TABLET)
        {
          resourcePath = "Tablet/";
        }
        prefab = Resources.Load(resourcePath + modalParams.m_prefabName);
        modalGo = UnityEngine.Object.Instantiate(prefab) as GameObject;
      }

      LevelSelectModal modal = modalGo.GetComponent<LevelSelectModal>();
      modalGo.transform.SetParent(uiLayer.modalCanvas.transform, false);

      modal.m_titlePro.text = modalParams.m_title;
      modal.m_messagePro.text = modalParams.m_message;
      // Asks each text's translation component to refresh after the new text is set, so the shown
      // strings follow the new values.
      modal.m_titlePro.GetComponent<TextToTranslate_ActivitiesEngines>().RefreshDumpKeyAndTranslate();
      modal.m_messagePro.GetComponent<TextToTranslate_ActivitiesEngines>().RefreshDumpKeyAndTranslate();

      modal.Accept = modalParams.m_acceptCallback;
      modal.Cancel = modalParams.m_cancelCallback;
      // The sprite covers the whole texture with a centred pivot. For example, a 512x256 image
      // gives a rect from (0,0) that is 512 wide and 256 high.
      Rect rectImage = new Rect(0, 0, modalParams.m_image.width, modalParams.m_image.height);
      modal.m_previewImage.sprite = Sprite.Create(modalParams.m_image, rectImage, new Vector2(0.5f, 0.5f));
      modal.m_previewImage.sprite.name = "LevelSelectModal_" + modalParams.m_image.name;

      if (needsLayout)
      {
        modal.DoLayout(modalParams.m_view);
      }
      modal.Hide();
      return modal;
    }

    /// <summary>
    /// Perform the layout on the view
    /// </summary>
    /// <param name="view">Level selector view</param>
    void DoLayout(LevelSelectorView view)
    {
      RectTransform parentRect = this.gameObject.GetComponent<RectTransform>();
      RectTransform childRect = view.gameObject.GetComponent<RectTransform>();
      if (parentRect != null)
      {
        float height = childRect.rect.height;
        // Moves the modal down along its own axes by half the view's height. For example, a view
        // 300 units tall shifts it by 150.
        parentRect.Translate(new Vector3(0, -height / 2, 0));
      }
    }

    /// <summary>
    /// Called when the game object is destroyed
    /// </summary>
    protected override void OnDestroy()
    {
      // Invoke the base class OnDestroy call to allow it to handle outstanding Destroy calls
      base.OnDestroy();
      DestroySprite();
    }

    /// <summary>
    /// Determines whether this instance is visible
    /// </summary>
    /// <returns>true visible, false not visible</returns>
    public bool IsVisible()
    {
      // A missing canvas group counts as hidden, as does alpha exactly 0.
      return (m_canvasGroup != null && (m_canvasGroup.alpha > 0));
    }

    public void DestroySprite()
    {
      // Reads the sprite through the shared modalGo rather than through this instance. Destroying
      // the sprite's texture also frees the Texture2D that was passed in as m_image.
      LevelSelectModal modal = modalGo.GetComponent<LevelSelectModal>();
      if (modal.m_previewImage && modal.m_previewImage.sprite != null)
      {
        UnityEngine.Object.Destroy(modal.m_previewImage.sprite.texture);
        UnityEngine.Object.Destroy(modal.m_previewImage.sprite);
      }
    }
  }
}

/*
 * Level-confirmation modal with a cancel button and a preview image. Awake wires the cancel button
 * to the base modal's cancel handler. Its parameters type adds a prefab name and a texture to the
 * base modal parameters.
 */
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.V1.UI;
using UnityEngine;
using UnityEngine.UI;


namespace CYDAVIK.Art.V1.UI
{
    public class LevelSelectModal : CYDAVIK.Core.V1.UI.Modal
    {
        public static readonly string PREFAB_NAME = "LevelSelectModal";

        [SerializeField]
        protected CYDAVIK.Core.V1.UI.TextButton m_cancelButton;
        [SerializeField]
        protected UnityEngine.UI.Image m_previewImage;

        protected override void Awake()
        {
            base.Awake();

            this.m_cancelButton.onClick.AddListener(this.OnCancelButton);
        }

        public class LevelSelectModalParameters : CYDAVIK.Core.V1.UI.Modal.Parameters
        {
            public string m_prefabName;
            public Texture2D m_image;
        }
    }
}

using System;
using UnityEngine;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.DalneTia.Activities.V1;

namespace CYDAVIK.Art.V1.EndDialog
{
    /// <summary>
    /// The dialog shown when an art activity is done, from the "enddialog" bundle. Its cancel button
    /// goes back to the drawing.
    /// </summary>
    public class ArtActivityEndDilaog : Modal
    {
        public const string BUNDLE_ID = "enddialog";
        public const string PREFAB_NAME = "ArtActivityEndDialog";

        [SerializeField]
        private TextButton m_cancelButton;

        public Action ClosePrintConfirmationModal { get; set; }
        public Action CloseSaveConfirmationModal { get; set; }

        /// <summary>
        /// The dialog under the UI layer's modal canvas, hidden until shown.
        /// </summary>
        public static ArtActivityEndDilaog Create(UILayer uiLayer, bool hideOnCreate)
        {
            GameObject prefab = ActivityBundleLoader.Instance.LoadAsset<GameObject>(BUNDLE_ID, PREFAB_NAME);
            ArtActivityEndDilaog dialog = Instantiate(prefab, uiLayer.modalCanvas.transform, false).GetComponent<ArtActivityEndDilaog>();
            if (hideOnCreate)
            {
                dialog.Hide();
            }
            return dialog;
        }

        protected override void Awake()
        {
            base.Awake();
            m_cancelButton.onClick.AddListener(OnCancelButton);
        }
    }
}

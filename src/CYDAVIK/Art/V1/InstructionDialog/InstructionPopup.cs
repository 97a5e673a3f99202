/*
 * Creates and fills an instruction modal whose prefab depends on the device type. PrefabName and
 * BundleId choose the tablet variant only when QualityManager reports TABLET, and the phone
 * variant for every other type. Create loads the prefab from Resources and instantiates it under
 * the UI layer's modal canvas. It then copies the title, message and callbacks from a Parameters
 * object and returns the modal hidden, so the caller must show it. Awake wires the cancel button
 * to the base modal's cancel handler.
 */
using System;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.V1.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Art.V1.InstructionDialog
{
    public class InstructionPopup : CYDAVIK.Core.V1.UI.Modal
    {
        private const string PREFAB_NAME_TABLET = "InstructionModalTablet";
        private const string PREFAB_NAME_PHONE = "InstructionModalPhone";
        private const string BUNDLE_ID_TABLET = "instructionmodaltablet";
        private const string BUNDLE_ID_PHONE = "instructionmodalphone";

        /// <summary>
        /// Cancel button set in the inspector; Awake hooks it up.
        /// </summary>
        [SerializeField]
        protected CYDAVIK.Core.V1.UI.TextButton m_cancelButton;

        /// <summary>
        /// Constructor
        /// </summary>
        public InstructionPopup()
        {
        }

        /// <summary>
        /// Properties
        /// </summary>
        public static string PrefabName
        {
            get
            {
                // Any device type other than TABLET, not only PHONE, falls through to the phone
                // prefab.
                return CYDAVIK.Core.V1.Settings.QualityManager.GetDeviceType() != CYDAVIK.Core.V1.Settings.HandheldType.TABLET
                    ? PREFAB_NAME_PHONE
                    : PREFAB_NAME_TABLET;
            }
        }

        /// <summary>
        /// BundleId
        /// </summary>
        public static string BundleId
        {
            get
            {
                // Uses the same device test as PrefabName, so the prefab name and the bundle id
                // always name the same variant.
                return CYDAVIK.Core.V1.Settings.QualityManager.GetDeviceType() != CYDAVIK.Core.V1.Settings.HandheldType.TABLET
                    ? BUNDLE_ID_PHONE
                    : BUNDLE_ID_TABLET;
            }
        }

        public static CYDAVIK.Art.V1.InstructionDialog.InstructionPopup Create(CYDAVIK.Core.V1.UI.UILayer uiLayer, object parameters)
        {
            // The parameters arrive typed as object and are cast here; title, message and
            // callbacks are read from the fields inherited from Modal.Parameters.
            CYDAVIK.Art.V1.InstructionDialog.InstructionPopup.Parameters param = parameters as CYDAVIK.Art.V1.InstructionDialog.InstructionPopup.Parameters;
            // Loads by prefab name from Resources; BundleId is not used on this path.
            GameObject instructionPrefab = UnityEngine.Resources.Load<GameObject>(PrefabName);

            GameObject instructionModal = UnityEngine.Object.Instantiate<GameObject>(instructionPrefab);

            CYDAVIK.Art.V1.InstructionDialog.InstructionPopup instrModal =
                instructionModal.GetComponent<CYDAVIK.Art.V1.InstructionDialog.InstructionPopup>();

            // Passing false keeps the prefab's local layout relative to the canvas instead of
            // preserving its world position.
            instructionModal.transform.SetParent(uiLayer.modalCanvas.transform, false);

            instrModal.m_title.text = param.m_title;
            instrModal.m_message.text = param.m_message;

            instrModal.Accept = param.m_acceptCallback;
            instrModal.Cancel = param.m_cancelCallback;

            // Returned hidden; showing it is left to the caller.
            instrModal.Hide();

            return instrModal;
        }

        protected override void Awake()
        {
            base.Awake();
            // Awake runs during Instantiate for an active prefab, so the listener is in place
            // before Create fills in the texts.
            this.m_cancelButton.onClick.AddListener(this.OnCancelButton);
        }


        /// <summary>
        /// Parameters
        /// </summary>

        public class Parameters : CYDAVIK.Core.V1.UI.Modal.Parameters
        {
            public Parameters()
            {
            }
        }
    }
}

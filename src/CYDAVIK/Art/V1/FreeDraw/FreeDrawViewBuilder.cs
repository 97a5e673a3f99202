/*
 * Builds the free-draw document view and, when an end-of-activity command arrives, opens the end
 * dialog and blocks the scene until the dialog closes. BuildNewDocument runs the base build, then
 * moves the serialized drawing-surface object under the scene's LayerViewSet. HandleOC answers an
 * EndActivityOC by creating an ArtActivityEndDilaog on the UI layer and showing it as a modal. The
 * dialog's cancel callback and both confirmation-close callbacks all go to OnCloseEndDialogs.
 * FreeDrawSceneController's blocker is switched on before the dialog opens and is cleared only
 * through those callbacks, so the two steps must stay paired.
 */
using System;
using System.Collections;
using CYDAVIK.Art.V1.Dots;
using CYDAVIK.Art.V1.EndDialog;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.UI;
using UnityEngine;

namespace CYDAVIK.Art.V1.FreeDraw
{
    public class FreeDrawViewBuilder : CYDAVIK.Core.V1.Frameworks.MonoMVC.DrawingViewBuilder, CYDAVIK.Core.V1.Frameworks.MonoMVC.IMonoListener<CYDAVIK.Core.V1.Frameworks.MonoMVC.EndActivityOC>
    {
        /// <summary>
        /// Object that InsertDrawingSurface reparents into the LayerViewSet's hierarchy.
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_parentForDrawingSurface;

        public FreeDrawViewBuilder()
        {
        }

        public override void BuildNewDocument(CYDAVIK.Core.V1.Frameworks.MonoMVC.Document docBase)
        {
            // The `as` cast yields null for any document that is not a FreeDrawDocument, and that
            // null is what the base build then receives.
            CYDAVIK.Art.V1.FreeDraw.FreeDrawDocument drawingDoc = docBase as CYDAVIK.Art.V1.FreeDraw.FreeDrawDocument;
            base.BuildNewDocument(drawingDoc);

            // Runs after the base build, so the surface goes under whichever LayerViewSet the
            // scene holds at that point.
            InsertDrawingSurface();
        }

        public float HandleOC(CYDAVIK.Core.V1.Frameworks.MonoMVC.EndActivityOC command)
        {
            ShowEndDialog();
            return 0f;
        }

        private void ShowEndDialog()
        {
            CYDAVIK.Core.V1.UI.UILayer uiLayer = CYDAVIK.Core.V1.UI.UILayer.Find();
            CYDAVIK.Art.V1.FreeDraw.FreeDrawSceneController sceneController
                = UnityEngine.Object.FindObjectOfType<CYDAVIK.Art.V1.FreeDraw.FreeDrawSceneController>();

            // Set before the dialog is created; only OnCloseEndDialogs clears it again.
            sceneController.SetEndDialogBlocker(true);
            CYDAVIK.Art.V1.EndDialog.ArtActivityEndDilaog endDialog = CYDAVIK.Art.V1.EndDialog.ArtActivityEndDilaog.Create
                (
                    uiLayer,
                    true
                );

            // All three ways out of the dialog share one handler, so each of them releases the
            // blocker.
            endDialog.Cancel = OnCloseEndDialogs;
            endDialog.ClosePrintConfirmationModal = OnCloseEndDialogs;
            endDialog.CloseSaveConfirmationModal = OnCloseEndDialogs;

            uiLayer.ShowModal(endDialog);
            endDialog.Show();
        }

        private void OnCloseEndDialogs()
        {
            CYDAVIK.Art.V1.FreeDraw.FreeDrawSceneController sceneController
                = UnityEngine.Object.FindObjectOfType<CYDAVIK.Art.V1.FreeDraw.FreeDrawSceneController>();

            sceneController.SetEndDialogBlocker(false);
        }

        private System.Collections.IEnumerator ShowGameOverMessage(CYDAVIK.Art.V1.Dots.GameOverModal gmModal)
        {
            // Waits 0.3 seconds before turning on the modal canvas and showing the modal; as an
            // IEnumerator it does nothing unless started as a coroutine.
            yield return new WaitForSeconds(0.3f);

            CYDAVIK.Core.V1.UI.UILayer.Find().modalCanvas.SetActive(true);
            gmModal.Show();
        }

        private void InsertDrawingSurface()
        {
            CYDAVIK.Core.V1.Doodle.LayerViewSet layerViewSet = UnityEngine.Object.FindObjectOfType<CYDAVIK.Core.V1.Doodle.LayerViewSet>();

            // With no LayerViewSet in the scene, the surface stays where it is.
            if (layerViewSet != null)
            {
                m_parentForDrawingSurface.transform.SetParent(layerViewSet.transform);
                // After SetParent the surface is itself one of the children, so childCount - 1 is
                // the last slot; for example, with 3 existing children the count becomes 4 and
                // index 3 places the surface last.
                m_parentForDrawingSurface.transform.SetSiblingIndex(layerViewSet.transform.childCount - 1);
            }
        }
    }
}

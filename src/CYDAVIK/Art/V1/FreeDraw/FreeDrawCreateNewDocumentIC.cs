/*
 * Builds a fresh FreeDraw document for the active model and returns the output commands that start
 * the activity. It chooses between one transparent layer and the user's artwork with a transparent
 * layer added after it. It then queues commands to scale and position the canvas, select the
 * initial tool and palette, and start the activity, in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.WebServices.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.ArtActivities.UI;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawCreateNewDocumentIC : CreateNewDrawingDocumentIC {
		public FreeDrawCreateNewDocumentIC(int width, int height) : base(width, height) { }

		public FreeDrawCreateNewDocumentIC(Vector2 size, Texture2D userTexture = null) {
			// Float sizes are truncated toward zero, so a size of 533.9 becomes a width of 533.
			width = (int)size.x;
			height = (int)size.y;
			m_userArtTexture = userTexture;
		}

		private Texture2D m_userArtTexture {get;set;}

		protected override List<OutputCommand> Execute(Model model) {

			// Prepare the new document
			FreeDrawDocument doc = FreeDrawDocument.CreateInstance(width, height);

			// assign the new document to model
			model.activeDocument = doc;

			List<OutputCommand> docOut = new List<OutputCommand>();

			// Create starting layer with default color
			if (m_userArtTexture == null) {
				// Without artwork the document gets a single transparent layer of the document
				// size.
				docOut.AddRange(new AddLayerIC(Layer.CreateMonoColorTexture (width, height, Color.clear), false, -1).Invoke (model));
			} else {
				// With artwork the artwork becomes a layer, and a transparent layer is added after
				// it. The artwork's width and height already match the document, because the size
				// came from the texture.
				docOut.AddRange (new AddLayerIC (m_userArtTexture, false, -1).Invoke (model));
				docOut.AddRange (new AddLayerIC(Layer.CreateMonoColorTexture (width, height, Color.clear), false, -1).Invoke (model));
			}

			bool isKeepAspectRatio = m_userArtTexture != null ? true : false;

			// Aspect ratio is kept only when user artwork is present.
			docOut.AddRange (new FreeDrawScaleAndPositionIC (isKeepAspectRatio).Invoke (model));

			// Select first tool for drawing initially
			docOut.AddRange (new SelectToolContainerIC (int.MinValue).Invoke (model));
			docOut.AddRange (new SelectToolIC (int.MinValue).Invoke (model));
			docOut.Add(new SelectPaletteOC((model.activeDocument as FreeDrawDocument).palette));
			// Start activity after all commands above will be executed
			docOut.AddRange (new StartActivityIC().Invoke (model));

			return docOut;
		}
	}
}

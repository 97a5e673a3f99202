/*
 * A drawing document with an explicit size and an optional base image. CreateInstance is the
 * factory that also gives the document a palette.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawDocument : DrawingDocument
	{
		public FreeDrawDocument (){}

		public FreeDrawDocument(int width, int height) {
			this.width = width;
			this.height = height;
		}

		// Base image
		public Texture2D baseImage { get; set; }

		// Static constructor
		public static FreeDrawDocument CreateInstance(int width, int height) {
			FreeDrawDocument documentInstance = new FreeDrawDocument(width, height);
			// Only CreateInstance assigns a palette; the constructors leave it unset, and
			// FreeDrawCreateNewDocumentIC reads it when it selects the palette.
			documentInstance.palette = new ColorInfoContainer ();
			return documentInstance;
		}
	}
}

using UnityEngine;
using CYDAVIK.Core.V1.Doodle;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Builds the views of a new drawing document: the scene's LayerViewSet, made under this object
	/// when the scene has none, is emptied and set to the document's size.
	/// </summary>
	public class DrawingViewBuilder : MonoBehaviour
	{
		public virtual void BuildNewDocument(Document document)
		{
			LayerViewSet layerViewSet = FindObjectOfType<LayerViewSet>();
			if (layerViewSet == null)
			{
				GameObject layerViewSetObject = new GameObject("LayerViewSet", typeof(RectTransform));
				layerViewSetObject.transform.SetParent(transform, false);
				layerViewSet = layerViewSetObject.AddComponent<LayerViewSet>();
			}

			layerViewSet.SetDocument(document as DrawingDocument);
		}
	}
}

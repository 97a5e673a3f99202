using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Parent of the layer views of the document, centred on this object. The layer views are its
    /// first children, bottom layer first; other children (the drawing surface, the outline) stay
    /// above them.
    /// </summary>
    public class LayerViewSet : MonoBehaviour, IMonoListener<UpdateLayersListOC>, IMonoListener<UpdateLayerTextureOC>
    {
        public static LayerViewSet instance
        {
            get;
            private set;
        }

        private readonly List<LayerView> m_layerViews = new List<LayerView>();
        private Vector2 m_documentOrigin;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// The layer views from the bottom to the top.
        /// </summary>
        public List<LayerView> GetAllLayers()
        {
            return m_layerViews;
        }

        /// <summary>
        /// Drops the views of the previous document.
        /// </summary>
        public void SetDocument(DrawingDocument document)
        {
            m_documentOrigin = new Vector2(-document.width / 2f, -document.height / 2f);
            foreach (LayerView layerView in m_layerViews)
            {
                Destroy(layerView.gameObject);
            }
            m_layerViews.Clear();
        }

        public float HandleOC(UpdateLayersListOC command)
        {
            int index = 0;
            foreach (Layer layer in command.layers.children.Values)
            {
                if (index == m_layerViews.Count)
                {
                    GameObject layerObject = new GameObject("Layer" + layer.id, typeof(RectTransform));
                    layerObject.transform.SetParent(transform, false);
                    m_layerViews.Add(layerObject.AddComponent<LayerView>());
                }
                m_layerViews[index].Show(layer.id, layer.texture, layer.rect, layer.textureRect, m_documentOrigin);
                m_layerViews[index].GetComponent<Image>().enabled = !layer.isHided;
                index++;
            }

            for (int i = m_layerViews.Count - 1; i >= 0; i--)
            {
                m_layerViews[i].transform.SetAsFirstSibling();
            }

            return 0f;
        }

        public float HandleOC(UpdateLayerTextureOC command)
        {
            foreach (LayerView layerView in m_layerViews)
            {
                if (layerView.id == command.layerId)
                {
                    layerView.Show(command.layerId, command.texture, command.rect, command.textureRect, m_documentOrigin);
                }
            }

            return 0f;
        }
    }
}

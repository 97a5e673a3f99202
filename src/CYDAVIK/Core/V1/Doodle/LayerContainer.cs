using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A document's layers by id; ids order them from the bottom to the top.
    /// </summary>
    public class LayerContainer
    {
        public LayerContainer()
        {
            children = new SortedDictionary<int, Layer>();
        }

        public SortedDictionary<int, Layer> children { get; private set; }

        public Layer GetById(int id)
        {
            Layer layer;
            children.TryGetValue(id, out layer);
            return layer;
        }
    }
}

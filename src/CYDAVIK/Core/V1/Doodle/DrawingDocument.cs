using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A drawing of width x height pixels: its layers, the selected one and its palette.
    /// </summary>
    public class DrawingDocument : Document
    {
        public DrawingDocument()
        {
            layers = new LayerContainer();
        }

        public int width { get; set; }
        public int height { get; set; }
        public ColorInfoContainer palette { get; set; }
        public LayerContainer layers { get; private set; }
        public int selectedLayerId { get; set; }

        public Layer GetActiveLayer()
        {
            return layers.GetById(selectedLayerId);
        }
    }
}

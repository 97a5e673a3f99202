using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Tells the views the document's layers and which one is selected.
    /// </summary>
    public class UpdateLayersListOC : OutputCommand
    {
        public UpdateLayersListOC(int selectedLayerId, LayerContainer layers)
        {
            this.selectedLayerId = selectedLayerId;
            this.layers = layers;
        }

        public int selectedLayerId { get; set; }
        public LayerContainer layers { get; set; }
    }
}

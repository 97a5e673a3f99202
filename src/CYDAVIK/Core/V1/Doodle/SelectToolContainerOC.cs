using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Tells the views which tool container is selected.
    /// </summary>
    public class SelectToolContainerOC : OutputCommand
    {
        public SelectToolContainerOC(ToolContainer selectedToolContainer)
        {
            this.selectedToolContainer = selectedToolContainer;
        }

        public ToolContainer selectedToolContainer { get; set; }
    }
}

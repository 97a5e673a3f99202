using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Tells the views which tool is selected.
    /// </summary>
    public class SelectToolOC : OutputCommand
    {
        public SelectToolOC(Tool activeTool)
        {
            this.activeTool = activeTool;
        }

        public Tool activeTool { get; set; }
    }
}

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Base of the commands that create a drawing document of width x height pixels and make it the
    /// model's active document.
    /// </summary>
    public abstract class CreateNewDrawingDocumentIC : InputCommand
    {
        public CreateNewDrawingDocumentIC()
        {
        }

        public CreateNewDrawingDocumentIC(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; set; }
        public int height { get; set; }
    }
}

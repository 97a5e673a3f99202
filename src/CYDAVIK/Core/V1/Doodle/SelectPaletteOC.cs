using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Gives the views the document's palette.
    /// </summary>
    public class SelectPaletteOC : OutputCommand
    {
        public SelectPaletteOC(ColorInfoContainer palette)
        {
            this.palette = palette;
        }

        public ColorInfoContainer palette { get; set; }
    }
}

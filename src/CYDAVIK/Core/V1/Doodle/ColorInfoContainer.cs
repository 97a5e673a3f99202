using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A document's palette, which the toolbox is given with SelectPaletteOC.
    /// </summary>
    public class ColorInfoContainer : SerializableObject
    {
    }
}

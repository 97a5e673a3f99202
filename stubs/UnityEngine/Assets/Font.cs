// Stand-in for Unity's Font: a named font asset, nothing drawn with it.
namespace UnityEngine
{
    public partial class Font : Object
    {
    }
}

// Stand-in for TextMesh Pro's TMP_FontAsset: a named font asset, nothing drawn with it.
namespace TMPro
{
    public partial class TMP_FontAsset : UnityEngine.ScriptableObject
    {
    }
}

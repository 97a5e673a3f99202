// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI: the text they show, kept as state.
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public partial class TextMeshProUGUI : TMP_Text
    {
    }
}

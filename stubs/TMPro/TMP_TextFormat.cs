// Stand-in for TextMesh Pro's text alignment and font material: kept as state; every text shares its font's material.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        BottomLeft = 1025
    }

    public partial class TMP_Text
    {
        static Material s_fontMaterial;

        Material m_fontSharedMaterial;

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        // Unless one is set, the text uses its font asset's material, shared with every other text.
        public Material fontSharedMaterial
        {
            get
            {
                if (m_fontSharedMaterial == null)
                {
                    if (s_fontMaterial == null)
                    {
                        s_fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
                    }
                    m_fontSharedMaterial = s_fontMaterial;
                }
                return m_fontSharedMaterial;
            }
            set { m_fontSharedMaterial = value; }
        }
    }
}

/*
 * Marks a text object with its font name and font-type flags.
 */
using UnityEngine;

namespace CYDAVIK.Fonts.V1
{
    public class FontInfo : MonoBehaviour
	{
		public string m_fontName;
		public bool m_forceToArial;
		public bool m_isFont;
		public bool m_isTextMeshPro;
	}
}

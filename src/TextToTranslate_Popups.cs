using TMPro;
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;

public class TextToTranslate_Popups : TextToTranslate
{
	/// <summary>
	/// The key is the text the field holds, in the popups' context.
	/// </summary>
	[TranslationKeyIsValueInInspector("Popups")]
	[SerializeField]
	private TextMeshProUGUI text;
}

/*
 * Holds the TextMeshProUGUI text for TextToTranslate, marked
 * TranslationKeyIsValueInInspector("Activities Engines").
 */
using TMPro;
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;

public class TextToTranslate_ActivitiesEngines : TextToTranslate
{
	[TranslationKeyIsValueInInspector("Activities Engines")]
	[SerializeField]
	private TextMeshProUGUI text;
}

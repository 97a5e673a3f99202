using System;

namespace Core.Localization.LinguaFranca.Runtime
{
	/// <summary>
	/// Marks the text field of a TextToTranslate whose value in the inspector is the translation key,
	/// in the given context.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TranslationKeyIsValueInInspectorAttribute : Attribute
	{
		public string context { get; private set; }

		public TranslationKeyIsValueInInspectorAttribute(string context)
		{
			this.context = context;
		}
	}
}

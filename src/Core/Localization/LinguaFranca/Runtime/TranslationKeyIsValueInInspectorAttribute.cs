namespace Core.Localization.LinguaFranca.Runtime
{
    using System;

    /// <summary>
    /// Marks the text field of a TextToTranslate whose value is its translation key, in the given
    /// context.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TranslationKeyIsValueInInspectorAttribute : Attribute
    {
        public readonly string context;

        public TranslationKeyIsValueInInspectorAttribute(string context)
        {
            this.context = context;
        }
    }
}

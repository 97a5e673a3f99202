namespace Core.Localization.LinguaFranca.Runtime
{
    using System;
    using System.Reflection;
    using TMPro;
    using UnityEngine;

    /// <summary>
    /// A text shown in the current language. A subclass marks its text field with
    /// TranslationKeyIsValueInInspector; the text the field holds when the key is dumped is the key.
    /// </summary>
    public class TextToTranslate : MonoBehaviour
    {
        private string m_key;

        /// <summary>
        /// Takes the text shown now as the key, and shows its translation.
        /// </summary>
        public void RefreshDumpKeyAndTranslate()
        {
            string context;
            m_key = TextField(out context).text;
            Translate();
        }

        /// <summary>
        /// Shows the translation of the last key dumped, in the current language.
        /// </summary>
        public void Translate()
        {
            string context;
            TMP_Text text = TextField(out context);
            if (m_key != null)
            {
                text.text = TranslationManager.instance.Translate(context, m_key);
            }
        }

        private TMP_Text TextField(out string context)
        {
            for (Type type = GetType(); type != typeof(TextToTranslate); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    TranslationKeyIsValueInInspectorAttribute key = field.GetCustomAttribute<TranslationKeyIsValueInInspectorAttribute>();
                    if (key != null)
                    {
                        context = key.context;
                        return (TMP_Text)field.GetValue(this);
                    }
                }
            }
            throw new InvalidOperationException(GetType().Name + " marks no field with TranslationKeyIsValueInInspector");
        }
    }
}

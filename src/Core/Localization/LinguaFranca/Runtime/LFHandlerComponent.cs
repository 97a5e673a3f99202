/*
 * While enabled, listens to the translation manager's LanguageChanged event. On each change it
 * calls Translate on every TextToTranslate under this object, inactive ones included, then raises
 * TextTranslated so others can react after the texts are updated.
 */
namespace Core.Localization.LinguaFranca.Runtime
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Translates the texts under it again when the language changes, then raises TextTranslated.
    /// </summary>
    public class LFHandlerComponent : MonoBehaviour
    {
        private TranslationManager m_translationManager;

        public event EventHandler TextTranslated;

        private void OnEnable()
        {
            m_translationManager = TranslationManager.instance;
            m_translationManager.LanguageChanged += OnLanguageChanged;
        }

        private void OnDisable()
        {
            // Unsubscribes from the instance cached in OnEnable, so the handler removed is the one
            // that was added.
            m_translationManager.LanguageChanged -= OnLanguageChanged;
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            foreach (TextToTranslate text in GetComponentsInChildren<TextToTranslate>(true))
            {
                text.Translate();
            }
            if (TextTranslated != null)
            {
                TextTranslated(this, EventArgs.Empty);
            }
        }
    }
}

namespace Core.Localization.LinguaFranca.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using UnityEngine;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// The language texts are shown in, and the language the parent chose for the parent
    /// dashboard. Translations come from the table StreamingAssets/Localization/&lt;ISO code&gt;.json,
    /// by context and key; a key the table lacks is shown as it is.
    /// </summary>
    public class TranslationManager : MonoSingleton<TranslationManager>
    {
        public const string TABLES_FOLDER = "Localization";

        private Language m_parentDashboardLanguage = Language.en_US;
        private Dictionary<string, Dictionary<string, string>> m_table;

        /// <summary>
        /// Raised when the language texts are shown in changes.
        /// </summary>
        public event EventHandler LanguageChanged;

        public Language currentLanguage { get; private set; }

        public Language currentLanguage_parent_dashboard
        {
            get { return m_parentDashboardLanguage; }
        }

        public void SetTranslationToCurrentLanguage_parent_dashboard()
        {
            if (currentLanguage == m_parentDashboardLanguage)
            {
                return;
            }
            currentLanguage = m_parentDashboardLanguage;
            m_table = null;
            if (LanguageChanged != null)
            {
                LanguageChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Switches the parent dashboard between Chinese and English, and the texts with it.
        /// </summary>
        public void ToggleLanguage_parent_dashboard()
        {
            m_parentDashboardLanguage = m_parentDashboardLanguage == Language.zh_CN ? Language.en_US : Language.zh_CN;
            SetTranslationToCurrentLanguage_parent_dashboard();
        }

        public string Translate(string context, string key)
        {
            if (m_table == null)
            {
                string path = Path.Combine(Application.streamingAssetsPath, TABLES_FOLDER, LanguageToString.languageToString[currentLanguage] + ".json");
                m_table = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                    : new Dictionary<string, Dictionary<string, string>>();
            }
            Dictionary<string, string> texts;
            string text;
            return key != null && m_table.TryGetValue(context, out texts) && texts.TryGetValue(key, out text) ? text : key;
        }
    }
}

namespace Core.Localization.LinguaFranca.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// The ISO code of each language, e.g. "en" for en_US. Localized assets and translation tables
    /// are named by it.
    /// </summary>
    public static class LanguageToString
    {
        public static readonly Dictionary<Language, string> languageToString = new Dictionary<Language, string>
        {
            { Language.en_US, "en" },
            { Language.zh_CN, "zh" }
        };
    }
}

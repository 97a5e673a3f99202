namespace Core.Localization.LinguaFranca.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// The name the native side and the server give each language, e.g. "English" for en_US.
    /// </summary>
    public static class LanguageToNative
    {
        public static readonly Dictionary<Language, string> mapping = new Dictionary<Language, string>
        {
            { Language.en_US, "English" },
            { Language.zh_CN, "Chinese" }
        };
    }
}

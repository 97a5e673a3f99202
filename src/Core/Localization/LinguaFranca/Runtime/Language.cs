namespace Core.Localization.LinguaFranca.Runtime
{
    /// <summary>
    /// The languages the app's texts are translated into.
    /// </summary>
    public enum Language
    {
        en_US,
        zh_CN
    }
}

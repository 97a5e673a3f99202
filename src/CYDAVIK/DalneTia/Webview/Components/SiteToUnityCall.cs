namespace CYDAVIK.DalneTia.Webview.Components
{
    /// <summary>
    /// Base of the JSON messages that web pages send to the app.
    /// </summary>
    public class SiteToUnityCall
    {
    }
}

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// The window where the parent extends today's time limit.
    /// </summary>
    public class UserTimeLimitExtendTimePopup : ELAWindow
    {
    }
}

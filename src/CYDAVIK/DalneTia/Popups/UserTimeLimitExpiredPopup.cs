namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// The window telling the user today's time is up.
    /// </summary>
    public class UserTimeLimitExpiredPopup : ELAWindow
    {
    }
}

using System;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// The window where the parent confirms turning the time limit off.
    /// </summary>
    public class UserTimeLimitDisableTimeLimitConfirmationPopup : ELAWindow
    {
        /// <summary>
        /// The type of the window that asked for the confirmation.
        /// </summary>
        public Type callerType;
    }
}

using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// The minutes the user has left today, sent as they change.
    /// </summary>
    public class UserTimeLimitTimeLeftSC : SynapseCommand
    {
        public int userTimeLimitTimeLeft;

        public UserTimeLimitTimeLeftSC(int userTimeLimitTimeLeft)
        {
            this.userTimeLimitTimeLeft = userTimeLimitTimeLeft;
        }
    }
}

using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.Popups
{
    /// <summary>
    /// The answer to RequestUserTimeLeftSC: the minutes the user has left today.
    /// </summary>
    public class ResponseUserTimeLeftSC : SynapseCommand
    {
        public int userTimeLimitTimeLeft;

        public ResponseUserTimeLeftSC(int userTimeLimitTimeLeft)
        {
            this.userTimeLimitTimeLeft = userTimeLimitTimeLeft;
        }
    }
}

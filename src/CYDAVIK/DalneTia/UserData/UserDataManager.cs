namespace CYDAVIK.DalneTia.UserData
{
    using UnityEngine;
    using CYDAVIK.Core.V1;

    /// <summary>
    /// Holds the signed-in user's data.
    /// </summary>
    public class UserDataManager : MonoSingleton<UserDataManager>
    {
        /// <summary>
        /// Where the user asked to go, or null.
        /// </summary>
        [SerializeField]
        private string m_userGoToLocation;

        private readonly MasterUserData m_masterUserData = new MasterUserData();

        public MasterUserData MasterUserData
        {
            get { return m_masterUserData; }
        }

        public string GetUserGoToLocation()
        {
            return m_userGoToLocation;
        }
    }
}

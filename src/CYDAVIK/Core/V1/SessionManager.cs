namespace CYDAVIK.Core.V1
{
    /// <summary>
    /// What the app keeps for the rest of the session: the subject page last opened from the
    /// classroom, by its id and JSON parameters.
    /// </summary>
    public static class SessionManager
    {
        private static string m_subjectPageId;

        private static string m_subjectPageJsonParams;

        public static void SetSubjectPageIdAndParams(string id, string jsonParams)
        {
            m_subjectPageId = id;
            m_subjectPageJsonParams = jsonParams;
        }
    }
}

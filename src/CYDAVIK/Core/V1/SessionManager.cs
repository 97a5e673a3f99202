namespace CYDAVIK.Core.V1
{
    /// <summary>
    /// What the app keeps for the rest of the session: the subject page last opened from the
    /// classroom, by its id and JSON parameters.
    /// </summary>
    public static class SessionManager
    {
        public static string subjectPageId { get; private set; }

        public static string subjectPageJsonParams { get; private set; }

        public static void SetSubjectPageIdAndParams(string id, string jsonParams)
        {
            subjectPageId = id;
            subjectPageJsonParams = jsonParams;
        }
    }
}

/*
 * Checks a password against the parent account through the shared Endpoint.Call; the server's
 * verdict comes back in the payload's valid flag.
 */
namespace CYDAVIK.DalneTia.Client.Endpoints
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// The parent account's calls.
    /// </summary>
    public static class Parent
    {
        public const string VALIDATE_PASSWORD_ENDPOINT = "parent_validate_password";

        /// <summary>
        /// Asks the server whether the password is the parent's.
        /// </summary>
        public static void ValidatePassword(string password, Action<Models.Parent.ValidatePassword> onSuccess, Action<IEndpointError> onError,
            bool showLoadingIndicator = false, string loadingMessage = null, Dictionary<string, string> extraArguments = null)
        {
            // The password goes inside the serialized "arguments" field. extraArguments sit beside
            // it and cannot replace it, because Endpoint.Call sets that key last.
            Endpoint.Call(VALIDATE_PASSWORD_ENDPOINT, new Dictionary<string, string> { { "password", password } }, onSuccess, onError,
                showLoadingIndicator, loadingMessage, extraArguments);
        }
    }
}

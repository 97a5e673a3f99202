namespace CYDAVIK.DalneTia.Client.Endpoints
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// The calls about the announcements the server shows in popups.
    /// </summary>
    public static class Popup
    {
        public const string RESPOND_ENDPOINT = "popup_respond";

        /// <summary>
        /// Tells the server the user has seen the popup, so it is not announced again.
        /// </summary>
        public static void Respond(string popup, Action<Payload> onSuccess, Action<IEndpointError> onError,
            bool showLoadingIndicator = false, string loadingMessage = null, Dictionary<string, string> extraArguments = null)
        {
            Endpoint.Call(RESPOND_ENDPOINT, new Dictionary<string, string> { { "popup", popup } }, onSuccess, onError, showLoadingIndicator, loadingMessage, extraArguments);
        }
    }
}

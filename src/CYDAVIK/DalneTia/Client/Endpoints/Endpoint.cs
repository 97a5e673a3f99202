namespace CYDAVIK.DalneTia.Client.Endpoints
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using CYDAVIK.UI.V1;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// One call to a server endpoint, shared by the endpoint classes. The arguments are posted as
    /// JSON in the "arguments" field, with any extra fields beside it. The answer's payload goes to
    /// onSuccess; no answer, or an answer without success, goes to onError. Either callback may be
    /// null. With showLoadingIndicator the loading indicator shows, with loadingMessage, until the
    /// answer.
    /// </summary>
    internal static class Endpoint
    {
        internal static void Call<T>(string endpoint, object arguments, Action<T> onSuccess, Action<IEndpointError> onError,
            bool showLoadingIndicator, string loadingMessage, Dictionary<string, string> extraArguments)
        {
            Dictionary<string, string> args = extraArguments == null ? new Dictionary<string, string>() : new Dictionary<string, string>(extraArguments);
            args["arguments"] = JsonConvert.SerializeObject(arguments);
            if (showLoadingIndicator)
            {
                LoadingIndicatorHandler.instance.ShowProgressIndicator(true, loadingMessage);
            }
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<T>>(endpoint, args, response =>
            {
                if (showLoadingIndicator)
                {
                    LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
                }
                if (response == null || !response.m_success)
                {
                    if (onError != null)
                    {
                        onError(new EndpointError(endpoint + (response == null ? " gave no answer" : " did not succeed")));
                    }
                    return;
                }
                if (onSuccess != null)
                {
                    onSuccess(response.m_payload);
                }
            });
        }
    }
}

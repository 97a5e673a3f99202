namespace CYDAVIK.DalneTia.Client.Endpoints
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// The calls that build the homepages.
    /// </summary>
    public static class Homepage
    {
        public const string BUILD_PARENT_ENDPOINT = "homepage_build_parent";

        /// <summary>
        /// Asks what the parent dashboard is built with.
        /// </summary>
        public static void BuildParent(Action<Models.Homepage.BuildParent> onSuccess, Action<IEndpointError> onError,
            bool showLoadingIndicator = false, string loadingMessage = null, Dictionary<string, string> extraArguments = null)
        {
            Endpoint.Call(BUILD_PARENT_ENDPOINT, new Dictionary<string, string>(), onSuccess, onError, showLoadingIndicator, loadingMessage, extraArguments);
        }
    }
}

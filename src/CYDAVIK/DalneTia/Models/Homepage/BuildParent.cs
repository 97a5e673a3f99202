namespace CYDAVIK.DalneTia.Models.Homepage
{
    using Newtonsoft.Json;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// What the parent dashboard is built with: whether the parent still has the introduction to
    /// see.
    /// </summary>
    public class BuildParent : Payload
    {
        [JsonProperty("show_dashboard_intro")]
        public bool showDashboardIntro;
    }
}

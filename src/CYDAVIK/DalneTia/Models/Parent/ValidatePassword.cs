namespace CYDAVIK.DalneTia.Models.Parent
{
    using Newtonsoft.Json;
    using CYDAVIK.WebServices.V1;

    /// <summary>
    /// The password check's answer: whether the password is the parent's.
    /// </summary>
    public class ValidatePassword : Payload
    {
        [JsonProperty("valid")]
        public bool valid;
    }
}

namespace CYDAVIK.DalneTia.AnimalPages
{
    using Newtonsoft.Json;

    /// <summary>
    /// One animal of the creator json: its name, its section ("farm" or "zoo") and its facts.
    /// </summary>
    public class AnimalInfo
    {
        [JsonProperty(PropertyName = "name")]
        public string m_name;

        [JsonProperty(PropertyName = "section")]
        public string m_section;

        [JsonProperty(PropertyName = "facts")]
        public Fact[] m_facts = new Fact[0];

        /// <summary>
        /// A fact: its text, and the path of its sound under the CDN's content root.
        /// </summary>
        public class Fact
        {
            [JsonProperty(PropertyName = "text")]
            public string m_text;

            [JsonProperty(PropertyName = "sound_path")]
            public string m_soundPath;
        }
    }
}

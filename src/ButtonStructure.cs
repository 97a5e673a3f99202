/*
 * One button's settings deserialized from JSON: icon, icon text, url, type and sound, with the
 * icontext key filling iconText.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using Newtonsoft.Json;


public class ButtonStructure : SerializableObject
{
    public ButtonStructure() : base()
    {

    }

    public string icon { get; set; }
    [JsonProperty(propertyName: "icontext")]
    public string iconText { get; set; }
    public string url { get; set; }
    public string type { get; set; }
    public string sound { get; set; }

}

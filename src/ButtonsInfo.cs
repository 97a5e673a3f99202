using System.Collections.Generic;

using Newtonsoft.Json;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;


//Class for a button state, this is meant to use deserialization from the JSON datasource for MovieGui

/*
 * data source
 * "Buttons":{"activity_ids":["0","1","2","3"],
		"activity_info":{"0":{
	  "icon":"180_pause_0",
	  "icontext":"180_pause_0_icontext",
	  "url":"",
	  "type":"Toggle",
	  "sound":""},
	"1":{
	  "icon":"180_pause_1",
	  "icontext":"180_pause_1_icontext",
	  "url":"",
	  "type":"Rewind",
	  "sound":""},
	  "2":{
	  "icon":"180_pause_2",
	  "icontext":"180_pause_2_icontext",
	  "url":"",
	  "type":"Close",
	  "sound":""},
	  "3":{
	  "icon":"180_pause_3",
	  "icontext":"180_pause_3_icontext",
	  "url":"",
	  "type":"FullScreen",
	  "sound":""}
	},
	"default_text_color":"A70063", "text_typeface":"AcademyEngravedLetPlain"
	},
 
 */
public class ButtonsInfo : SerializableObject
{

    public ButtonsInfo() : base()
    {

    }

    /// <summary>
    /// The keys into activity_info, such as "0" to "3" in the sample data above.
    /// </summary>
    [JsonProperty(propertyName: "activity_ids")]
    public List<string> activityIds { get; set; }

    /// <summary>
    /// Keyed by the same string ids, not by list position, so an id with no entry has no button
    /// data.
    /// </summary>
    [JsonProperty(propertyName: "activity_info")]
    public Dictionary<string, ButtonStructure> activityInfo { get; set; }

}

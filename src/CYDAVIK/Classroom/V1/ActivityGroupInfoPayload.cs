using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;

namespace CYDAVIK.Classroom.V1
{
	/// <summary>
	/// The answer of activitygroup_getactivityinfo: the activities of the group asked for.
	/// </summary>
	public class ActivityGroupInfoPayload : Payload
	{
		[JsonProperty(PropertyName = "activities")]
		public List<ActivityInfo> m_activities = new List<ActivityInfo>();

		/// <summary>
		/// One activity of the group: its category id, its title, and the scene it opens in.
		/// </summary>
		public class ActivityInfo
		{
			[JsonProperty(PropertyName = "cid")]
			public string m_cid;
			[JsonProperty(PropertyName = "title")]
			public string m_title;
			[JsonProperty(PropertyName = "navigation_id")]
			public string m_navigationId;
		}
	}
}

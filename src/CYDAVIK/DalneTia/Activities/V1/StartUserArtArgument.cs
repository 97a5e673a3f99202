/*
 * Holds the arguments for starting a jigsaw or freedraw activity on a saved picture, and turns
 * them into JSON with Newtonsoft. The nested builder fills one instance through chained setters,
 * taking the activity type in its constructor. Build hands back that same instance, so setters
 * called after Build still change it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using CYDAVIK.Analytics.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The "arguments" of a request to start an activity on a saved picture, made with its builder.
    /// </summary>
    public class StartUserArtArgument
    {
        public enum StartUserArtActivityType
        {
            jigsaw,
            freedraw
        }

        /// <summary>
        /// StringEnumConverter writes the enum by name, e.g. "jigsaw", instead of its number 0.
        /// </summary>
        [JsonProperty("activity_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public StartUserArtActivityType m_activityType;
        [JsonProperty("image_path")]
        public string m_imagePath;
        /// <summary>
        /// Lesson and path ids stay 0 unless the builder sets them.
        /// </summary>
        [JsonProperty("lesson_id")]
        public int m_lessonId;
        [JsonProperty("path_id")]
        public int m_pathId;
        /// <summary>
        /// Stays 1 when the builder's activityLevel is never called.
        /// </summary>
        [JsonProperty("activity_level")]
        public int m_activityLevel = 1;
        [JsonProperty("analytics_info")]
        public BaseEventLogPayload m_analyticsInfo;

        public string ToJSONString()
        {
            // Fields left null, such as an unset image path, are written as JSON null.
            return JsonConvert.SerializeObject(this);
        }

        public class StartUserArtArgumentBuilder
        {
            /// <summary>
            /// Each builder owns one argument, so building twice returns the same object.
            /// </summary>
            private readonly StartUserArtArgument m_argument = new StartUserArtArgument();

            public StartUserArtArgumentBuilder(StartUserArtActivityType activityType)
            {
                m_argument.m_activityType = activityType;
            }

            public StartUserArtArgumentBuilder imagePath(string imagePath)
            {
                m_argument.m_imagePath = imagePath;
                return this;
            }

            public StartUserArtArgumentBuilder lessonId(int lessonId)
            {
                m_argument.m_lessonId = lessonId;
                return this;
            }

            public StartUserArtArgumentBuilder pathId(int pathId)
            {
                m_argument.m_pathId = pathId;
                return this;
            }

            public StartUserArtArgumentBuilder activityLevel(int activityLevel)
            {
                m_argument.m_activityLevel = activityLevel;
                return this;
            }

            public StartUserArtArgumentBuilder analyticsInfo(BaseEventLogPayload analyticsInfo)
            {
                m_argument.m_analyticsInfo = analyticsInfo;
                return this;
            }

            public StartUserArtArgument Build()
            {
                return m_argument;
            }
        }
    }
}

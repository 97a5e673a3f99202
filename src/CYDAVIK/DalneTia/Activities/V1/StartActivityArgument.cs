/*
 * Carries the body of a start-activity request. The builder's constructor sets the cid, and
 * chained calls set the lesson, path, level, analytics and optional key-value info. ToJSONString
 * writes every field under its JsonProperty name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using CYDAVIK.Analytics.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The "arguments" of a start-activity request, made with its builder.
    /// </summary>
    public class StartActivityArgument
    {
        [JsonProperty("cid")]
        public string m_cid;
        [JsonProperty("lesson_id")]
        public int m_lessonId;
        [JsonProperty("path_id")]
        public int m_pathId;
        [JsonProperty("level")]
        public int m_level;
        [JsonProperty("analytics_info")]
        public BaseEventLogPayload m_analyticsInfo;
        /// <summary>
        /// Written as a JSON object of string values; it stays null when optionalInfo is never
        /// called.
        /// </summary>
        [JsonProperty("optional_info")]
        public Dictionary<string, string> m_optionalInfo;

        /// <summary>
        /// An unset int comes out as 0 and an unset reference as null, because Newtonsoft keeps
        /// default values unless it is configured otherwise.
        /// </summary>
        public string ToJSONString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public class StartActivityArgumentsBuilder
        {
            private readonly StartActivityArgument m_argument = new StartActivityArgument();

            public StartActivityArgumentsBuilder(string cid)
            {
                m_argument.m_cid = cid;
            }

            public StartActivityArgumentsBuilder lessonId(int lessonId)
            {
                m_argument.m_lessonId = lessonId;
                return this;
            }

            public StartActivityArgumentsBuilder pathId(int pathId)
            {
                m_argument.m_pathId = pathId;
                return this;
            }

            public StartActivityArgumentsBuilder level(int level)
            {
                m_argument.m_level = level;
                return this;
            }

            public StartActivityArgumentsBuilder analyticsInfo(BaseEventLogPayload analyticsInfo)
            {
                m_argument.m_analyticsInfo = analyticsInfo;
                return this;
            }

            /// <summary>
            /// Keeps the caller's dictionary itself, so entries added to it before serializing
            /// appear in the JSON.
            /// </summary>
            public StartActivityArgumentsBuilder optionalInfo(Dictionary<string, string> optionalInfo)
            {
                m_argument.m_optionalInfo = optionalInfo;
                return this;
            }

            /// <summary>
            /// Returns the single instance this builder fills, not a copy.
            /// </summary>
            public StartActivityArgument Build()
            {
                return m_argument;
            }
        }
    }
}

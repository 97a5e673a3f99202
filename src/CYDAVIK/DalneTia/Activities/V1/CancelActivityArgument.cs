/*
 * Holds the JSON body of a cancel-activity request. The builder's constructor fixes the game
 * result id, and analytics info can be added after it. ToJSONString writes the object with
 * Newtonsoft, using the JsonProperty names as keys.
 */
using Newtonsoft.Json;
using CYDAVIK.Analytics.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The "arguments" of a cancel-activity request, made with its builder.
    /// </summary>
    public class CancelActivityArgument
    {
        [JsonProperty("game_result_id")]
        public long m_gameResultId;
        [JsonProperty("analytics_info")]
        public BaseEventLogPayload m_analyticsInfo;

        /// <summary>
        /// A field never set is still written: missing analytics info comes out as null.
        /// </summary>
        public string ToJSONString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public class CancelActivityArgumentsBuilder
        {
            private readonly CancelActivityArgument m_argument = new CancelActivityArgument();

            public CancelActivityArgumentsBuilder(long gameResultId)
            {
                m_argument.m_gameResultId = gameResultId;
            }

            /// <summary>
            /// Returns the same builder so calls chain; a second call replaces the earlier payload.
            /// </summary>
            public CancelActivityArgumentsBuilder AnalyticsInfo(BaseEventLogPayload analyticsInfo)
            {
                m_argument.m_analyticsInfo = analyticsInfo;
                return this;
            }

            /// <summary>
            /// Returns the builder's own instance, not a copy, so a later AnalyticsInfo call still
            /// changes it.
            /// </summary>
            public CancelActivityArgument Build()
            {
                return m_argument;
            }
        }
    }
}

/*
 * Carries the result of a finished activity as the JSON body of an end-activity request. The
 * builder's constructor fixes the game result id and the five counts. TeacherLessonId, BlockId,
 * MemberLessonId and AnalyticsInfo are optional and chain. Build hands over the object, and
 * ToJSONString writes it under the JsonProperty names.
 */
using Newtonsoft.Json;
using CYDAVIK.Analytics.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The "arguments" of an end-activity request: the result of the game, made with its builder.
    /// </summary>
    public class EndActivityArgument
    {
        [JsonProperty("game_result_id")]
        public long m_gameResultId;
        [JsonProperty("score")]
        public int m_score;
        [JsonProperty("custom_points")]
        public int m_customPoints;
        [JsonProperty("correct_answers")]
        public int m_correctAnswers;
        [JsonProperty("wrong_answers")]
        public int m_wrongAnswers;
        [JsonProperty("time_spent")]
        public int m_timeSpent;
        [JsonProperty("teacher_lesson_id")]
        public int m_teacherLessonId;
        [JsonProperty("block_id")]
        public string m_blockId;
        [JsonProperty("member_lesson_id")]
        public string m_memberLessonId;
        [JsonProperty("analytics_info")]
        public BaseEventLogPayload m_analyticsInfo;

        /// <summary>
        /// Optional fields that were never set are still written: 0 for the teacher lesson id and
        /// null for the strings and the analytics payload. Newtonsoft keeps default values unless
        /// it is told otherwise.
        /// </summary>
        public string ToJSONString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public class EndActivityArgumentsBuilder
        {
            private readonly EndActivityArgument m_argument = new EndActivityArgument();

            /// <summary>
            /// Values are stored as given, with no range checks, so a negative count passes through
            /// unchanged.
            /// </summary>
            public EndActivityArgumentsBuilder(long gameResultId, int score, int customPoints, int correctAnswers, int wrongAnswers, int timeSpent)
            {
                m_argument.m_gameResultId = gameResultId;
                m_argument.m_score = score;
                m_argument.m_customPoints = customPoints;
                m_argument.m_correctAnswers = correctAnswers;
                m_argument.m_wrongAnswers = wrongAnswers;
                m_argument.m_timeSpent = timeSpent;
            }

            public EndActivityArgumentsBuilder TeacherLessonId(int teacherLessonId)
            {
                m_argument.m_teacherLessonId = teacherLessonId;
                return this;
            }

            public EndActivityArgumentsBuilder BlockId(string blockId)
            {
                m_argument.m_blockId = blockId;
                return this;
            }

            public EndActivityArgumentsBuilder MemberLessonId(string memberLessonId)
            {
                m_argument.m_memberLessonId = memberLessonId;
                return this;
            }

            public EndActivityArgumentsBuilder AnalyticsInfo(BaseEventLogPayload analyticsInfo)
            {
                m_argument.m_analyticsInfo = analyticsInfo;
                return this;
            }

            /// <summary>
            /// Returns the builder's own instance, so a setter called after Build still changes the
            /// returned argument.
            /// </summary>
            public EndActivityArgument Build()
            {
                return m_argument;
            }
        }
    }
}

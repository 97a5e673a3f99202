using System.Collections.Generic;
using Newtonsoft.Json;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The start-activity payload of a puzzle: the game result id and what the engine needs, with
    /// levels of type TLevel.
    /// </summary>
    public class StartPuzzleActivityPayload<TLevel> : Payload
    {
        [JsonProperty("game_result_id")]
        public long m_gameResultId;
        [JsonProperty("engine_info")]
        public PuzzleEngineInfo<TLevel> m_engineInfo = new PuzzleEngineInfo<TLevel>();
    }

    public class PuzzleEngineInfo<TLevel>
    {
        [JsonProperty("activity_info")]
        public ActivityInfo m_activityInfo = new ActivityInfo();
        [JsonProperty("levels")]
        public List<TLevel> m_levels = new List<TLevel>();
    }

    /// <summary>
    /// Which activity the server started: its type, such as "jigsaw".
    /// </summary>
    public class ActivityInfo
    {
        [JsonProperty("type")]
        public string m_type;
    }

    public class JigsawLevel
    {
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The start payload of a painting activity: its game result id and what the engine needs.
    /// </summary>
    public class StartPaintingActivityPayload : Payload
    {
        [JsonProperty("game_result_id")]
        public long m_gameResultId;
        [JsonProperty("engine_info")]
        public PaintingEngineInfo m_engineInfo = new PaintingEngineInfo();
    }

    public class PaintingEngineInfo
    {
        [JsonProperty("activity_info")]
        public ActivityInfo m_activityInfo = new ActivityInfo();
        [JsonProperty("content_info")]
        public PaintingContentInfo m_contentInfo = new PaintingContentInfo();
    }

    /// <summary>
    /// The picture to paint on, as a path under the user-art domain ("" for none), and the music.
    /// </summary>
    public class PaintingContentInfo
    {
        [JsonProperty("background_image_path")]
        public string m_backgroundImagePath = string.Empty;
        [JsonProperty("background_music_paths")]
        public List<string> m_backgroundMusicPaths = new List<string>();
    }

    /// <summary>
    /// The answer to the end of a painting activity.
    /// </summary>
    public class EndArtActivityPayload : Payload
    {
        [JsonProperty("game_result_id")]
        public long m_gameResultId;
    }
}

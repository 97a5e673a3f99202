namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>
    /// The group a sound plays in. The audio rules decide per group what prevents, stops, turns
    /// down or loops it, and each group has its own mixer channel.
    /// </summary>
    public enum AudioGroupType
    {
        MASTER,
        CONTENT_AUDIO,
        ROLLOVER_AUDIO,
        EFFECT_AUDIO,
        VIDEO_AUDIO,
        BACKGROUND_AUDIO
    }
}

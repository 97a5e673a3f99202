namespace CYDAVIK.Core.V1.Audio
{
    /// <summary>
    /// A sound as the older audio player named it; the sounds that play are
    /// CYDAVIK.UnityAudio.V1.Sound2D.
    /// </summary>
    public class Sound
    {
    }
}

using System;

namespace CYDAVIK.Core.V1.Audio
{
    /// <summary>
    /// The audio store description that AudioStoreCreator logs as JSON.
    /// </summary>
    [Serializable]
    public class AudioStorefile
    {
    }
}

// Stand-in for Unity's WWW.GetAudioClip: the downloaded answer read as a .wav clip.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class WWW
    {
        // Null when the answer is not a .wav.
        public AudioClip GetAudioClip()
        {
            return AudioClip.FromWav(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), bytes);
        }
    }
}

// Stand-in for Unity's AudioMixerGroup: the mixer channel an AudioSource outputs to.
namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object
    {
    }
}

// Stand-in for Unity's AudioClip: a blank placeholder with its length, frequency and sample count, read from a .wav header when loaded.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        Loaded = 2,
        Failed = 3
    }

    public sealed partial class AudioClip : Object
    {
        int m_samples;
        int m_frequency;

        public int samples
        {
            get { return m_samples; }
        }

        public int frequency
        {
            get { return m_frequency; }
        }

        public float length
        {
            get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; }
        }

        // The placeholder holds no sample data, so there is nothing left to load.
        public AudioDataLoadState loadState
        {
            get { return AudioDataLoadState.Loaded; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_samples = lengthSamples;
            clip.m_frequency = frequency;
            return clip;
        }

        // The clip a <path>.wav file holds, its size taken from the RIFF header; null when there is no such file.
        internal static AudioClip Read(string path)
        {
            if (!File.Exists(path + ".wav"))
            {
                return null;
            }
            return FromWav(Path.GetFileName(path), File.ReadAllBytes(path + ".wav"));
        }

        // The clip that .wav data holds; null when the data is not a .wav.
        internal static AudioClip FromWav(string name, byte[] data)
        {
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF")
            {
                return null;
            }
            int channels = 1, frequency = 0, blockAlign = 1;
            for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
            {
                string chunk = Encoding.ASCII.GetString(data, at, 4);
                if (chunk == "fmt ")
                {
                    channels = BitConverter.ToInt16(data, at + 10);
                    frequency = BitConverter.ToInt32(data, at + 12);
                    blockAlign = Math.Max(1, (int)BitConverter.ToInt16(data, at + 20));
                }
                else if (chunk == "data")
                {
                    return Create(name, BitConverter.ToInt32(data, at + 4) / blockAlign, channels, frequency, false);
                }
            }
            return null;
        }
    }
}

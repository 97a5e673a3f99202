// Stand-in for the GAF Flash-animation player: a movie clip with its frames, playing state and stop event, advancing at its asset's frame rate as the player loop runs.
using System;
using System.Collections.Generic;
using GAFInternal.Core;
using UnityEngine;

namespace GAFInternal.Core
{
    public interface IGAFMovieClip
    {
    }
}

namespace GAF.Core
{
    // The clip's animation data; the stand-in keeps only its frame count and frame rate, and loads no textures.
    public partial class GAFAnimationAsset : ScriptableObject
    {
        public uint framesCount = 1;
        public float fps = 30f;

        public void dropLoadedTexturesReferences()
        {
        }
    }

    // Frames are numbered from 0; playing runs to the last frame and stops there.
    public partial class GAFMovieClip : MonoBehaviour, IGAFMovieClip
    {
        public GAFAnimationAsset asset;

        readonly Dictionary<string, Material> m_sharedMaterials = new Dictionary<string, Material>();
        uint m_frame;
        bool m_playing;
        float m_elapsed;

        // Raised when a playing clip stops, by stop(), gotoAndStop() or reaching its last frame.
        public event Action<IGAFMovieClip> on_stop_play;

        public bool isPlaying()
        {
            return m_playing;
        }

        public uint getCurrentFrameNumber()
        {
            return m_frame;
        }

        public void gotoAndPlay(uint frameNumber)
        {
            m_frame = Math.Min(frameNumber, asset.framesCount - 1);
            m_elapsed = 0f;
            m_playing = true;
        }

        public void gotoAndStop(uint frameNumber)
        {
            m_frame = Math.Min(frameNumber, asset.framesCount - 1);
            stop();
        }

        public void stop()
        {
            if (!m_playing)
            {
                return;
            }
            m_playing = false;
            if (on_stop_play != null)
            {
                on_stop_play(this);
            }
        }

        // The materials the clip draws with; the stand-in draws nothing, so it has none.
        public Dictionary<string, Material> getSharedMaterials()
        {
            return m_sharedMaterials;
        }

        void Update()
        {
            m_elapsed += m_playing ? Time.deltaTime : 0f;
            while (m_playing && m_elapsed >= 1f / asset.fps)
            {
                m_elapsed -= 1f / asset.fps;
                if (m_frame + 1 >= asset.framesCount)
                {
                    stop();
                }
                else
                {
                    m_frame++;
                }
            }
        }
    }
}

// Stand-in for the DOTween tweening library: tweens run over the player loop's frames and call OnComplete at their end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Has no members in this stub, unlike DOTween's LogBehaviour, which names Default, Verbose and
    /// ErrorsOnly.
    /// </summary>
    public enum LogBehaviour
    {
    }

    public interface IDOTweenInit
    {
    }

    public class Tween
    {
        internal Object m_target;
        internal Action<float> m_apply;
        internal float m_duration;
        internal float m_elapsed;
        internal TweenCallback m_onComplete;

        // Stops the tween; with complete, it first jumps to its end and calls OnComplete.
        public void Kill(bool complete = false)
        {
            if (!DOTween.s_tweens.Remove(this))
            {
                return;
            }
            if (complete)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            m_apply(1f);
            if (m_onComplete != null)
            {
                m_onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        static DOTween()
        {
            Player.ResetHook += () => s_tweens.Clear();
        }

        /// <summary>
        /// Ignores its arguments and returns null in this stub, unlike DOTween's Init, which
        /// applies the given settings and returns a settings object for chaining.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return null;
        }

        internal static Tweener To(Object target, Action<float> apply, float duration)
        {
            Tweener tween = new Tweener { m_target = target, m_apply = apply, m_duration = duration };
            s_tweens.Add(tween);
            Player.s_endOfFrame -= Update;
            Player.s_endOfFrame += Update;
            return tween;
        }

        // Moves each tween on by a frame with DOTween's default ease (out quad); a tween whose target is destroyed is dropped.
        static void Update()
        {
            foreach (Tween tween in s_tweens.ToArray())
            {
                if (tween.m_target == null)
                {
                    s_tweens.Remove(tween);
                    continue;
                }
                tween.m_elapsed += Time.deltaTime;
                float t = tween.m_duration <= 0f ? 1f : Mathf.Clamp01(tween.m_elapsed / tween.m_duration);
                if (t >= 1f)
                {
                    s_tweens.Remove(tween);
                    tween.Finish();
                }
                else
                {
                    tween.m_apply(1f - (1f - t) * (1f - t));
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.To(target, t => target.localScale = Vector3.Lerp(start, endValue, t), duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.anchoredPosition;
            return DOTween.To(target, t => target.anchoredPosition = Vector2.Lerp(start, endValue, t), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.m_onComplete = action;
            return tween;
        }
    }
}

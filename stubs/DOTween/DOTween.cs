// Stand-in for DOTween (DG.Tweening): tweens that run over the frames that EngineLoop plays.
// To, Sequence (Append, AppendCallback, AppendInterval), DelayedCall, the DOMove, DOLocalMove,
// DOScale and DOTime shortcuts, eases, loops (-1 forever, Yoyo), OnComplete, SetTarget, Pause, Play,
// TogglePause, Rewind, SmoothRewind and Kill. Written from the game's calls alone.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Unlike DOTween's UpdateType, this has no Manual value.
    /// </summary>
    public enum UpdateType { Normal, Late, Fixed }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal int m_RenderedLoop;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Playing = true, m_AutoKill = true, m_Backwards, m_Complete, m_Started;
        internal TweenCallback m_OnComplete;

        internal virtual void Startup() { }
        internal abstract void Apply(float t);
        internal virtual void LoopRestarted() { }

        internal void Advance(float deltaTime)
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            float total = m_Loops < 0 ? float.MaxValue : m_Duration * Math.Max(1, m_Loops);
            m_Elapsed = Math.Clamp(m_Elapsed + (m_Backwards ? -deltaTime : deltaTime), 0f, total);
            Render();
            if (m_Backwards && m_Elapsed <= 0f)
            {
                m_Backwards = m_Playing = false;
            }
            else if (!m_Backwards && m_Elapsed >= total)
            {
                m_Complete = true;
                m_Playing = false;
                if (m_OnComplete != null) m_OnComplete();
                if (m_AutoKill) DOTween.s_Tweens.Remove(this);
            }
        }

        internal void Render()
        {
            int loop = 0;
            float fraction = 1f;
            if (m_Duration > 0f)
            {
                loop = (int)(m_Elapsed / m_Duration);
                fraction = m_Elapsed / m_Duration - loop;
                if (m_Loops >= 0 && loop >= Math.Max(1, m_Loops))
                {
                    loop--;
                    fraction = 1f;
                }
            }
            if (loop > m_RenderedLoop)
            {
                ApplyLoop(m_RenderedLoop, 1f);
                LoopRestarted();
            }
            m_RenderedLoop = loop;
            ApplyLoop(loop, fraction);
        }

        private void ApplyLoop(int loop, float fraction)
        {
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) fraction = 1f - fraction;
            Apply(Eased(m_Ease, fraction));
        }

        private static float Eased(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>Goes from the value its getter gives when it starts to an end value.</summary>
    public class Tweener : Tween
    {
        private Func<Action<float>> m_Setup;
        private Action<float> m_Apply;

        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            Tweener t = new Tweener { m_Target = target, m_Duration = duration };
            t.m_Setup = () =>
            {
                T start = getter();
                return f => setter(lerp(start, endValue, f));
            };
            DOTween.s_Tweens.Add(t);
            return t;
        }

        internal override void Startup() { m_Apply = m_Setup(); }
        internal override void Apply(float t) { m_Apply(t); }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, object>> m_Items = new List<KeyValuePair<float, object>>();
        private float m_LastTime;

        internal void Add(object item, float duration)
        {
            m_Items.Add(new KeyValuePair<float, object>(m_Duration, item));
            m_Duration += duration;
        }

        internal override void LoopRestarted() { m_LastTime = 0f; }

        internal override void Apply(float t)
        {
            float time = t * m_Duration;
            foreach (KeyValuePair<float, object> item in m_Items)
            {
                Tween tween = item.Value as Tween;
                if (tween != null && (tween.m_Started || time >= item.Key))
                {
                    if (!tween.m_Started)
                    {
                        tween.m_Started = true;
                        tween.Startup();
                    }
                    tween.m_Elapsed = Math.Clamp(time - item.Key, 0f, tween.m_Duration);
                    tween.Render();
                }
                else if (item.Value is TweenCallback && item.Key > m_LastTime && item.Key <= time)
                {
                    ((TweenCallback)item.Value)();
                }
            }
            m_LastTime = time;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence { m_Ease = Ease.Linear };
            s_Tweens.Add(s);
            return s;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Tweener.Make(setter, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        /// <summary>Kills the tweens whose target is targetOrId.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            // The complete flag is ignored here, so matching tweens stop where they stand. DOTween
            // with complete set to true first sends them to their end. Only targets match, because
            // tweens here carry no id.
            return s_Tweens.RemoveAll(t => Equals(t.m_Target, targetOrId));
        }

        /// <summary>Stand-in only: drops every tween, for a host that begins again.</summary>
        public static void KillAll()
        {
            s_Tweens.Clear();
        }

        /// <summary>How many tweens are playing now.</summary>
        public static int TotalPlayingTweens()
        {
            return s_Tweens.Count(t => t.m_Playing);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in s_Tweens.ToList())
            {
                if (t.m_Playing && s_Tweens.Contains(t)) t.Advance(deltaTime);
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored because this stub has no time scale. DOTween's delayed call
        /// runs apart from Time.timeScale by default.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_Loops = loops; t.m_LoopType = loopType; return t; }
        /// <summary>
        /// Ignored here: every tween advances by the step EngineLoop gives. DOTween runs a tween in
        /// the chosen update loop and, with isIndependentUpdate, apart from Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { return t; }
        /// <summary>
        /// Ignored here, and each tween is a new object. DOTween can reuse a killed tween's
        /// instance when recyclable is true.
        /// </summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.m_AutoKill = autoKill; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.m_Target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.s_Tweens.Remove(t);
            s.Add(t, t.m_Duration * Math.Max(1, t.m_Loops));
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(callback, 0f); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(null, interval); return s; }
    }

    public static class TweenExtensions
    {
        public static void Pause(this Tween t) { t.m_Playing = false; }

        public static void Play(this Tween t)
        {
            t.m_Backwards = false;
            t.m_Playing = !t.m_Complete;
        }

        public static void TogglePause(this Tween t)
        {
            if (t.m_Playing) t.Pause();
            else t.Play();
        }

        /// <summary>Back to the start at once, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            // includeDelay is ignored, since tweens here have no start delay.
            t.m_Elapsed = 0f;
            t.m_RenderedLoop = 0;
            t.m_Complete = t.m_Playing = t.m_Backwards = false;
            if (t.m_Started) t.Render();
            if (t is Sequence) ((Sequence)t).LoopRestarted();
        }

        /// <summary>Plays back to the start over the time already played.</summary>
        public static void SmoothRewind(this Tween t)
        {
            t.m_Complete = false;
            t.m_Backwards = t.m_Playing = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOTime(this TrailRenderer target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.time, v => target.time = v, endValue, duration, (a, b, t) => a + (b - a) * t);
        }
    }
}

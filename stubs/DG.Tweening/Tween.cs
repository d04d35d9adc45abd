// Stand-in for DOTween (Demigiant): Tween, Tweener and Sequence (delay, loops, eases, callbacks, nesting).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;          // 一圈的时长
        internal float m_Delay, m_DelayElapsed;
        internal float m_Elapsed;           // 全部循环里的位置 0..FullDuration
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal AnimationCurve m_Curve;
        internal bool m_AutoKill = true, m_Playing = true, m_Backwards, m_Started, m_Killed;
        internal Sequence m_Owner;
        internal TweenCallback m_OnComplete, m_OnPlay, m_OnPause, m_OnRewind;

        internal float FullDuration
        {
            get { return m_Loops < 0 && m_Duration > 0 ? float.PositiveInfinity : m_Duration * Math.Max(m_Loops, 1); }
        }

        internal bool IsComplete
        {
            get { return m_Started && m_Elapsed >= FullDuration; }
        }

        // 安全模式: 目标已被 Destroy
        internal bool IsDead
        {
            get { return m_Target is UnityEngine.Object o && o == null; }
        }

        // 取起始值
        internal abstract void Startup();

        // pos: 本圈内的时间 (Yoyo 回程已翻转), loop: 第几圈
        internal abstract void Apply(float pos, int loop);

        internal void Begin()
        {
            m_Started = true;
            Startup();
        }

        // 跳到总时间 time 并设值
        internal void Goto(float time)
        {
            m_Elapsed = time;
            int loop = m_Duration > 0 ? (int)(time / m_Duration) : 0;
            float pos = time - loop * m_Duration;
            if (m_Duration <= 0 || (m_Loops >= 0 && loop >= m_Loops))
            {
                loop = Math.Max(m_Loops, 1) - 1;
                pos = m_Duration;
            }
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                pos = m_Duration - pos;
            }
            Apply(pos, loop);
        }

        // 每帧推进 (全局列表里的 tween)
        internal void Update(float dt)
        {
            if (IsDead)
            {
                m_Killed = true;
                return;
            }
            if (!m_Playing) return;
            if (!m_Backwards && m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += dt;
                if (m_DelayElapsed < m_Delay) return;
                dt = m_DelayElapsed - m_Delay;
                m_DelayElapsed = m_Delay;
            }
            if (!m_Started)
            {
                Begin();
                Fire(m_OnPlay);
                if (m_Killed || !m_Playing) return;
            }
            float full = FullDuration;
            Goto(Math.Clamp(m_Elapsed + (m_Backwards ? -dt : dt), 0, full));
            if (m_Killed) return;
            if (!m_Backwards && m_Elapsed >= full)
            {
                m_Playing = false;
                Fire(m_OnComplete);
                if (m_AutoKill && m_Elapsed >= full)
                {
                    this.Kill();
                }
            }
            else if (m_Backwards && m_Elapsed <= 0)
            {
                m_Playing = false;
                Fire(m_OnRewind);
            }
        }

        internal float EaseValue(float t)
        {
            if (m_Curve != null)
            {
                return m_Curve.Evaluate(t);
            }
            if (t >= 1)
            {
                return 1;
            }
            // Only OutQuad, InCubic, OutBack and OutBounce have curves of their own in this stub;
            // every other ease, Flash included, falls through to linear progress, whereas DOTween
            // gives each Ease value its own curve.
            switch (m_Ease)
            {
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutBack:
                    {
                        const float s = 1.70158f;
                        float u = t - 1;
                        return u * u * ((s + 1) * u + s) + 1;
                    }
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return t; // Linear, Flash
            }
        }

        // 回调里的异常照 Unity 记下, 游戏继续
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Engine.Catch(e);
            }
        }
    }

    public class Tweener : Tween
    {
        Func<Action<float>> m_Startup;
        Action<float> m_Setter;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
        }

        internal override void Startup()
        {
            m_Setter = m_Startup();
        }

        internal override void Apply(float pos, int loop)
        {
            m_Setter(EaseValue(m_Duration > 0 ? pos / m_Duration : 1));
        }
    }

    public sealed class Sequence : Tween
    {
        class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Entry> m_Entries = new List<Entry>();
        float m_LastPos = -1; // -1: 本圈还没走过 0 点
        int m_Loop;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            return Insert(m_Duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.m_Owner = this;
            m_Entries.Add(new Entry { at = atPosition, tween = t });
            m_Duration = Math.Max(m_Duration, atPosition + t.m_Delay + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_Entries.Add(new Entry { at = m_Duration, callback = callback });
            return this;
        }

        internal IEnumerable<Tween> Children()
        {
            foreach (Entry e in m_Entries)
            {
                if (e.tween != null)
                {
                    yield return e.tween;
                }
            }
        }

        internal override void Startup()
        {
        }

        /// <summary>
        /// An ease or curve set on a Sequence is ignored here, because children are driven by the
        /// raw sequence time, whereas DOTween eases a Sequence's whole timeline.
        /// </summary>
        internal override void Apply(float pos, int loop)
        {
            if (loop != m_Loop)
            {
                if (loop > m_Loop)
                {
                    Drive(m_LoopType == LoopType.Yoyo && m_Loop % 2 == 1 ? 0 : m_Duration); // 走完上一圈
                }
                if (m_LoopType == LoopType.Restart)
                {
                    Drive(0);
                }
                m_Loop = loop;
            }
            Drive(pos);
        }

        // 把子 tween 带到序列时间 to; 倒退时倒序, 回调只在前进经过时触发
        void Drive(float to)
        {
            bool back = to < m_LastPos;
            for (int k = 0; k < m_Entries.Count; k++)
            {
                Entry e = m_Entries[back ? m_Entries.Count - 1 - k : k];
                if (e.tween == null)
                {
                    if (m_LastPos < e.at && e.at <= to && to > 0)
                    {
                        Fire(e.callback);
                    }
                    continue;
                }
                Tween t = e.tween;
                float local = to - e.at - t.m_Delay;
                if (t.m_Killed || t.IsDead || (!t.m_Started && (back || local < 0))) continue;
                bool first = !t.m_Started;
                if (first)
                {
                    t.Begin();
                    Fire(t.m_OnPlay);
                }
                float full = t.FullDuration, time = Math.Clamp(local, 0, full);
                if (!first && time == t.m_Elapsed) continue;
                bool wasEnd = !first && t.m_Elapsed >= full;
                t.Goto(time);
                if (!wasEnd && time >= full)
                {
                    Fire(t.m_OnComplete);
                }
            }
            m_LastPos = to > 0 ? to : -1;
        }
    }
}

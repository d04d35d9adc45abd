// Stand-in for DOTween (Demigiant): chainable settings and the controls of a tween.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Killing only sets m_Killed, on the tween and on a sequence's direct children. This stub has
    /// no kill callback, whereas DOTween fires a tween's OnKill callback when it is killed.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; t.m_Curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.m_Curve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.m_Loops = loops; t.m_LoopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.m_OnPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.m_OnPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.m_OnRewind = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (!t.m_Killed && t.m_Playing)
            {
                t.m_Playing = false;
                Tween.Fire(t.m_OnPause);
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.m_Killed || t.m_Playing || (t.m_Backwards ? t.m_Elapsed <= 0 : t.IsComplete))
            {
                return t;
            }
            t.m_Playing = true;
            if (t.m_Started && t.m_DelayElapsed >= t.m_Delay)
            {
                Tween.Fire(t.m_OnPlay);
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (!t.m_Killed)
            {
                t.m_Backwards = false;
                t.Play();
            }
        }

        public static void PlayBackwards(this Tween t)
        {
            if (!t.m_Killed)
            {
                t.m_Backwards = true;
                t.Play();
            }
        }

        // 回到起点(含延迟), 向前播放; 起始值不重取
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t.m_Killed) return;
            bool wasPaused = !t.m_Playing;
            if (t.m_Started)
            {
                t.Goto(0);
            }
            if (includeDelay)
            {
                t.m_DelayElapsed = 0;
            }
            t.m_Backwards = false;
            t.m_Playing = true;
            if (wasPaused && t.m_Started)
            {
                Tween.Fire(t.m_OnPlay);
            }
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t.m_Killed) return;
            bool moved = t.m_Elapsed > 0;
            if (t.m_Started)
            {
                t.Goto(0);
            }
            if (includeDelay)
            {
                t.m_DelayElapsed = 0;
            }
            t.m_Playing = false;
            if (moved)
            {
                Tween.Fire(t.m_OnRewind);
            }
        }

        public static void Complete(this Tween t)
        {
            if (t.m_Killed || t.m_Loops < 0 || t.IsComplete) return;
            if (!t.m_Started)
            {
                t.Begin();
            }
            t.m_DelayElapsed = t.m_Delay;
            t.Goto(t.FullDuration);
            t.m_Playing = false;
            Tween.Fire(t.m_OnComplete);
            if (t.m_AutoKill && t.IsComplete)
            {
                t.Kill();
            }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.m_Killed) return;
            if (complete)
            {
                t.Complete();
            }
            t.m_Killed = true;
            if (t is Sequence s)
            {
                foreach (Tween child in s.Children())
                {
                    child.m_Killed = true;
                }
            }
        }
    }
}

// Stand-in for DOTween (Demigiant): the tween list, driven once a frame by UnityEngine.StandIn.Step, in scaled time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InCubic, OutBack, OutBounce, Flash }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public static class DOTween
    {
        // 按创建顺序; 被 Sequence 收走或已 Kill 的在 Tick 末尾移除
        static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            s_Tweens.Add(s);
            return s;
        }

        // startup 在 tween 开始时(延迟之后)取起始值, 返回按缓动位置设值的方法
        internal static Tweener To(object target, float duration, Func<Action<float>> startup)
        {
            Tweener t = new Tweener(target, duration, startup);
            s_Tweens.Add(t);
            return t;
        }

        // 由 UnityEngine.StandIn.Step 每帧调用
        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            int count = s_Tweens.Count; // 本帧回调里新建的, 下一帧才走
            for (int i = 0; i < count; i++)
            {
                Tween t = s_Tweens[i];
                if (!t.m_Killed && t.m_Owner == null)
                {
                    // 安全模式: 出错的 tween 记下并杀掉, 游戏继续
                    try { t.Update(deltaTime); }
                    catch (System.Exception e) { t.m_Killed = true; UnityEngine.Engine.Catch(e); }
                }
            }
            s_Tweens.RemoveAll(t => t.m_Killed || t.m_Owner != null);
        }

        public static int KillAll(bool complete = false)
        {
            return ForTarget(null, true, t => t.Kill(complete));
        }

        // 对 target 的全部 tween 执行 op (Sequence 里的不算), 返回个数
        internal static int ForTarget(object target, bool all, Action<Tween> op)
        {
            int n = 0;
            for (int i = 0; i < s_Tweens.Count; i++)
            {
                Tween t = s_Tweens[i];
                if (t.m_Killed || t.m_Owner != null || (!all && t.m_Target != target)) continue;
                op(t);
                n++;
            }
            return n;
        }
    }
}

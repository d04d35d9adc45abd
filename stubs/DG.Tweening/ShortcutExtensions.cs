// Stand-in for DOTween (Demigiant): the DO* shortcuts on Transform, RectTransform and UI, and the controls by target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, duration, () => { Vector3 s = target.localScale; return p => target.localScale = s + (endValue - s) * p; });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored in this stub. In DOTween, true rounds the tweened
            // values to whole numbers.
            return DOTween.To(target, duration, () => { Vector3 s = target.position; return p => target.position = s + (endValue - s) * p; });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () => { Vector3 s = target.localPosition; return p => target.localPosition = s + (endValue - s) * p; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                float s = target.localPosition.y;
                return p => { Vector3 v = target.localPosition; v.y = s + (endValue - s) * p; target.localPosition = v; };
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // 只动欧拉角: Fast 走最短的路, FastBeyond360 照给的值, LocalAxisAdd 在 localEulerAngles 上加
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            return DOTween.To(target, duration, () =>
            {
                // LocalAxisAdd 每帧只加增量，同时进行的几个加法会叠加
                float last = 0;
                if (mode == RotateMode.LocalAxisAdd) return p => { target.localEulerAngles += endValue * (p - last); last = p; };
                Vector3 s = local ? target.localEulerAngles : target.eulerAngles;
                Vector3 e = endValue;
                if (mode == RotateMode.Fast)
                {
                    s = e - new Vector3(Shortest(e.x - s.x), Shortest(e.y - s.y), Shortest(e.z - s.z));
                }
                return p =>
                {
                    Vector3 v = s + (e - s) * p;
                    if (local) target.localEulerAngles = v; else target.eulerAngles = v;
                };
            });
        }

        static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }

        // 抖动/冲击的幅度: 来回 vibrato 次, 终点为 0
        static float Wave(float p, int vibrato, bool fadeOut)
        {
            return p >= 1 ? 0 : MathF.Sin(p * vibrato * MathF.PI * 2) * (fadeOut ? 1 - p : 1);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // This stub shakes along strength with a fixed sine and ignores randomness. DOTween
            // shakes in random directions.
            return DOTween.To(target, duration, () => { Vector3 s = target.localPosition; return p => target.localPosition = s + strength * Wave(p, vibrato, fadeOut); });
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.To(target, duration, () => { Vector3 s = target.localEulerAngles; return p => target.localEulerAngles = s + strength * Wave(p, vibrato, fadeOut); });
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // elasticity is ignored here. In DOTween it sets how far the punch swings back past
            // the start.
            return DOTween.To(target, duration, () => { Vector3 s = target.localEulerAngles; return p => target.localEulerAngles = s + punch * Wave(p, vibrato, true); });
        }

        // ---- RectTransform ----
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () => { Vector2 s = target.anchoredPosition; return p => target.anchoredPosition = s + (endValue - s) * p; });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                float s = target.anchoredPosition.x;
                return p => { Vector2 v = target.anchoredPosition; v.x = s + (endValue - s) * p; target.anchoredPosition = v; };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                float s = target.anchoredPosition.y;
                return p => { Vector2 v = target.anchoredPosition; v.y = s + (endValue - s) * p; target.anchoredPosition = v; };
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () => { Vector2 s = target.sizeDelta; return p => target.sizeDelta = s + (endValue - s) * p; });
        }

        // 跳 numJumps 下, 高 jumpPower, 落在 endValue
        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // This stub returns one Tweener with a sine-shaped hop. DOTween builds the jump as a
            // Sequence.
            return DOTween.To(target, duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return p => target.anchoredPosition = s + (endValue - s) * p + new Vector2(0, p >= 1 ? 0 : jumpPower * MathF.Abs(MathF.Sin(MathF.PI * numJumps * p)));
            });
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // Both axes use the same strength with no randomness, so this stub moves only along
            // the diagonal. DOTween shakes in random directions.
            return DOTween.To(target, duration, () => { Vector2 s = target.anchoredPosition; return p => target.anchoredPosition = s + new Vector2(strength, strength) * Wave(p, vibrato, fadeOut); });
        }

        // ---- UI ----
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float s = target.color.a;
                return p => { Color c = target.color; c.a = s + (endValue - s) * p; target.color = c; };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () => { Color s = target.color; return p => target.color = s + (endValue - s) * p; });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => { float s = target.fillAmount; return p => target.fillAmount = s + (endValue - s) * p; });
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () => { float s = target.value; return p => target.value = s + (endValue - s) * p; });
        }

        // 逐字打出 endValue (未打到的位置留着原来的字)
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                string s = target.text ?? "";
                return p =>
                {
                    int n = Math.Clamp((int)Math.Round(endValue.Length * p), 0, endValue.Length);
                    target.text = endValue.Substring(0, n) + (n < s.Length ? s.Substring(n) : "");
                };
            });
        }

        // ---- 按目标控制 ----
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.ForTarget(target, false, t => t.Kill(complete));
        }

        public static int DOComplete(this Component target)
        {
            return DOTween.ForTarget(target, false, t => t.Complete());
        }

        public static int DORestart(this Component target)
        {
            return DOTween.ForTarget(target, false, t => t.Restart());
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            return DOTween.ForTarget(target, false, t => t.Rewind(includeDelay));
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, false, t => t.Pause());
        }
    }
}

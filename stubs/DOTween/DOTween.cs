// Stand-in for DOTween (DG.Tweening): DOTween.To, Tween/Tweener, settings and control extensions, Transform shortcuts.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad,
        InBack, OutBack
    }

    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration, delay, position, delayElapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, completedLoops;
        internal bool isIndependentUpdate, active = true, started;
        internal object target;
        internal TweenCallback onUpdate, onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float eased);

        bool TargetLost { get { return target is UnityEngine.Object o && o == null; } }

        // One frame: delay first, then eased progress; OnUpdate each advance, OnComplete once at the end.
        internal void Advance(float dt)
        {
            if (TargetLost) { active = false; return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!Begin()) return;
            position += dt;
            bool done = false;
            while (position >= duration)
            {
                if (loops < 0 || completedLoops + 1 < loops)
                {
                    completedLoops++;
                    if (duration <= 0f) { position = 0f; break; }
                    position -= duration;
                }
                else { position = duration; done = true; break; }
            }
            if (!Set(duration <= 0f ? 1f : position / duration)) return;
            Fire(onUpdate);
            if (done && active) { active = false; Fire(onComplete); }
        }

        internal void Complete()
        {
            if (!Begin()) return;
            position = duration;
            if (Set(1f)) Fire(onComplete);
        }

        bool Begin()
        {
            if (started) return true;
            started = true;
            try { Startup(); return true; }
            catch (Exception) { active = false; return false; } // safe mode: a tween whose target is gone dies silently
        }

        bool Set(float t)
        {
            try { Apply(EaseManager.Evaluate(ease, t)); return true; }
            catch (Exception) { active = false; return false; }
        }

        static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("An error inside a tween callback was silently taken care of > " + e); }
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Start(new TweenerCore<float>(getter, setter, endValue, duration, Lerp));
        }

        internal static float Lerp(float a, float b, float t) { return t == 1f ? b : a + (b - a) * t; }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Start(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        }

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            return Start(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) =>
            {
                var v = new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
                return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            }));
        }

        internal static Tweener Start(Tweener t)
        {
            DOTweenComponent.Add(t);
            return t;
        }
    }

    // DOTween's TweenSettingsExtensions: each returns the tween it was called on.
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null && t.active) t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        /// <summary>
        /// The delay is applied here even after the tween has started, whereas DOTween ignores
        /// SetDelay once the tween has started.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && t.active) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null && t.active) t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null && t.active && !t.started) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null && t.active) t.target = target; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onComplete = action; return t; }
    }

    // DOTween's TweenExtensions: control and queries (null-safe, as DOTween is).
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            t.active = false;
        }
    }

    // DOTween's ShortcutExtensions for Transform (the tween's target is the transform).
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration, snapping).SetTarget(target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration, snapping).SetTarget(target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, true, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, true, 1, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration, false).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    return DOTween.Start(new TweenerCore<Quaternion>(() => target.localRotation, x => target.localRotation = x, Quaternion.identity, duration,
                        (a, b, t) => a * Quaternion.Euler(endValue * t))).SetTarget(target);
                default:
                    bool shortest = mode == RotateMode.Fast;
                    return DOTween.Start(new TweenerCore<Vector3>(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration,
                        (a, b, t) => new Vector3(a.x + Delta(a.x, b.x, shortest) * t, a.y + Delta(a.y, b.y, shortest) * t, a.z + Delta(a.z, b.z, shortest) * t)))
                        .SetTarget(target);
            }
        }

        static float Delta(float from, float to, bool shortest)
        {
            float d = to - from;
            return shortest ? ((d % 360f) + 540f) % 360f - 180f : d;
        }

        // Tweens one axis of the (local) position; the other axes keep whatever they are at each update.
        static Tweener Axis(Transform target, bool local, int axis, float endValue, float duration, bool snapping)
        {
            return DOTween.Start(new TweenerCore<float>(
                () => { var p = local ? target.localPosition : target.position; return axis == 0 ? p.x : p.y; },
                x =>
                {
                    var p = local ? target.localPosition : target.position;
                    if (snapping) x = (float)Math.Round(x);
                    if (axis == 0) p.x = x; else p.y = x;
                    if (local) target.localPosition = p; else target.position = p;
                },
                endValue, duration, DOTween.Lerp)).SetTarget(target);
        }
    }
}

// Stand-in for DOTween (DG.Tweening.Core, .Core.Easing, .Plugins.Options): delegates, the typed tweener, the driver, easing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // A tween of one value: start read from the getter when the tween starts, value = lerp(start, end, eased).
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
        }

        internal override void Startup() { startValue = getter(); }
        internal override void Apply(float eased) { setter(lerp(startValue, endValue, eased)); }
    }

    // The hidden component that advances every tween each frame (DOTween's own manager component).
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.active) t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                default: return -t * (t - 2f); // OutQuad, DOTween's default ease
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal struct FloatOptions { }
}

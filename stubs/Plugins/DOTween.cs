// Replacement for the DOTween asset (DG.Tweening): only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutQuad
    }

    public delegate void TweenCallback();

    /// <summary>A running tween. It is advanced by the hidden driver with Time.deltaTime.</summary>
    public class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal bool killed;

        internal virtual void Apply(float easedFraction) { }

        /// <summary>Moves the tween on by dt; returns true when it has finished.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return true;
            elapsed += dt;
            float f = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            Apply(Evaluate(ease, f));
            if (f >= 1f)
            {
                killed = true;
                if (onComplete != null) onComplete();
                return true;
            }
            return false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default:
                    return t;
            }
        }
    }

    /// <summary>A tween of one float value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Action<float> setter;
        private readonly float from;
        private readonly float to;

        internal Tweener(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.setter = setter;
            this.from = getter();
            this.to = endValue;
            this.duration = duration;
        }

        internal override void Apply(float easedFraction)
        {
            setter(from + (to - from) * easedFraction);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Fades the material's color alpha to endValue over duration seconds.</summary>
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            Tweener t = new Tweener(
                () => target.color.a,
                a => { Color c = target.color; c.a = a; target.color = c; },
                endValue, duration);
            TweenDriver.Add(t);
            return t;
        }
    }

    /// <summary>Hidden object that advances every tween once per frame.</summary>
    internal class TweenDriver : MonoBehaviour
    {
        private static TweenDriver instance;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenDriver>();
            }
            tweens.Add(t);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            // Copy, so OnComplete may start new tweens.
            Tween[] running = tweens.ToArray();
            foreach (Tween t in running)
            {
                if (t.Advance(dt)) tweens.Remove(t);
            }
        }
    }
}

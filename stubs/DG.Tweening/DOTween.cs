/*
 * Replacement for the DOTween tweening library (DG.Tweening): tweens and sequences with delays
 * and eases, Material.DOFade and Transform.DOMoveX, updated each frame by a hidden object. An
 * appended tween's delay comes before it inside its sequence; a tween whose target is destroyed is
 * dropped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a handful of DOTween's eases are here; the library also has sine, expo, circ, elastic,
    /// back, bounce and more.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic
    }

    public abstract class Tween
    {
        internal float delay;
        internal TweenCallback onComplete;

        /// <summary>Uses up the time, returning true once finished; time keeps what is left over.</summary>
        internal abstract bool Advance(ref float time);

        internal abstract bool TargetDestroyed { get; }
    }

    public sealed class Tweener : Tween
    {
        private readonly Object target;
        private readonly float duration;
        private readonly Func<float> getStart;
        private readonly Action<float, float> apply;
        internal Ease ease;
        private float elapsed;
        private float start;
        private bool started;

        internal Tweener(Object target, float duration, Func<float> getStart, Action<float, float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.getStart = getStart;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        internal override bool TargetDestroyed => target == null;

        internal override bool Advance(ref float time)
        {
            elapsed += time;
            time = Math.Max(0, elapsed - delay - duration);
            if (elapsed < delay)
                return false;
            if (!started)
            {
                started = true;
                start = getStart();
            }
            var t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(start, Evaluate(ease, t));
            return t >= 1;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int current;
        private float elapsed;

        internal Sequence()
        {
            TweenRunner.Add(this);
        }

        internal override bool TargetDestroyed => current < tweens.Count && tweens[current].TargetDestroyed;

        public Sequence Append(Tween tween)
        {
            TweenRunner.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        internal override bool Advance(ref float time)
        {
            elapsed += time;
            if (elapsed < delay)
                return false;
            time = Math.Min(time, elapsed - delay);
            while (current < tweens.Count && tweens[current].Advance(ref time))
                current++;
            return current == tweens.Count;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Only a Tweener can take an ease here; in DOTween, SetEase works on any tween, sequences
        /// included.
        /// </summary>
        public static Tweener SetEase(this Tweener tween, Ease ease)
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>Tweens play from their creation, so this only hands the tween back.</summary>
        public static T Play<T>(this T tween) where T : Tween => tween;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Material target, float endValue, float duration) =>
            new Tweener(target, duration, () => target.color.a, (start, t) =>
            {
                var color = target.color;
                color.a = start + (endValue - start) * t;
                target.color = color;
            });

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => target.position.x, (start, t) =>
            {
                var position = target.position;
                position.x = start + (endValue - start) * t;
                target.position = position;
            });
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden object that updates the playing tweens each frame in scaled time.</summary>
    public class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var gameObject = new GameObject("[DOTween]");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        internal static void Remove(Tween tween) => instance.tweens.Remove(tween);

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                var time = Time.deltaTime;
                if (tween.TargetDestroyed)
                    tweens.Remove(tween);
                else if (tween.Advance(ref time))
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}

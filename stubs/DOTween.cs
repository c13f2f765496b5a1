// Stand-in for the DOTween asset (DG.Tweening): a tween moves its value from where it is to the
// end over game seconds, stepped each frame by a hidden MonoBehaviour, then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback complete;

        public Tween OnComplete(TweenCallback action)
        {
            complete = action;
            return this;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal static TweenRunner instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                // Progress is linear in this stub, unlike DOTween, whose default ease is OutQuad.
                t.apply(Math.Min(1, t.elapsed / t.duration));
                if (t.elapsed >= t.duration && tweens.Remove(t)) t.complete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Run(Component target, float duration, Action<float> apply)
        {
            if (TweenRunner.instance == null)
                TweenRunner.instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            var tween = new Tween { target = target, duration = duration, apply = apply };
            TweenRunner.instance.tweens.Add(tween);
            return tween;
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var from = target.localScale;
            return Run(target, duration, k => target.localScale = from + (Vector3.one * endValue - from) * k);
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            var from = target.anchoredPosition3D.x;
            return Run(target, duration, k => target.anchoredPosition3D = new Vector3(from + (endValue - from) * k, target.anchoredPosition3D.y, target.anchoredPosition3D.z));
        }

        public static Tween DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration)
        {
            var from = target.normalizedPosition;
            return Run(target, duration, k => target.normalizedPosition = from + (endValue - from) * k);
        }

        // Stops the target's tweens where they are.
        public static void DOKill(this Component target, bool complete)
        {
            // The complete argument is ignored in this stub, unlike DOTween, where true first
            // completes the tweens.
            TweenRunner.instance?.tweens.RemoveAll(t => t.target == target);
        }
    }
}

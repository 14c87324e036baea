// Stand-in for the DOTween tweening package (it can't be had here): tweens move their value with the engine's clock
// and call OnComplete when they end. Linear ease, or DOTween's default OutQuad for any other ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal object target;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;

        public void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            if (complete)
            {
                apply(1f);
                onComplete?.Invoke();
            }
        }

        internal void Step(float deltaTime)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            elapsed += deltaTime;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(ease == Ease.Linear ? t : t * (2f - t));
            if (t >= 1f)
            {
                active = false;
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            T from = getter();
            // This stub can tween only int, float, Color and Vector3 values, and any other type
            // throws NotSupportedException, while DOTween has To overloads for more types, such as
            // Vector2 and Quaternion.
            Func<float, T> at = typeof(T) == typeof(int) ? t => (T)(object)(int)Math.Round((int)(object)from + ((int)(object)endValue - (int)(object)from) * t)
                : typeof(T) == typeof(float) ? t => (T)(object)Mathf.Lerp((float)(object)from, (float)(object)endValue, t)
                : typeof(T) == typeof(Color) ? t => (T)(object)Color.Lerp((Color)(object)from, (Color)(object)endValue, t)
                : typeof(T) == typeof(Vector3) ? t => (T)(object)Vector3.Lerp((Vector3)(object)from, (Vector3)(object)endValue, t)
                : throw new NotSupportedException("DOTween.To of " + typeof(T));
            return Add(new Tweener(), t => setter(at(t)), duration, null);
        }

        internal static T Add<T>(T tween, Action<float> apply, float duration, object target) where T : Tween
        {
            tween.apply = apply;
            tween.duration = duration;
            tween.target = target;
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToList()) if (tween.active) tween.Step(deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return DOTween.Add(new Tweener(), t => target.localScale = Vector3.Lerp(from, endValue, t), duration, target);
        }

        /// <summary>Kills the tweens running on the target, where they stand: their OnComplete is not called.</summary>
        public static void DOKill(this Component target)
        {
            foreach (var tween in DOTween.tweens.Where(t => ReferenceEquals(t.target, target))) tween.Kill();
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return DOTween.Add(new Tweener(), t => target.alpha = Mathf.Lerp(from, endValue, t), duration, target);
        }

        /// <summary>Moves the target from where it is through the waypoints at constant speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored, so the target always
            // moves along straight legs, while DOTween with PathType.CatmullRom curves through the
            // waypoints.
            var points = new[] { target.position }.Concat(path).ToArray();
            var lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            float total = lengths[points.Length - 1];
            return DOTween.Add(new Tweener(), t =>
            {
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < t * total) i++;
                float segment = lengths[i] - lengths[i - 1];
                target.position = segment <= 0 ? points[i] : Vector3.Lerp(points[i - 1], points[i], (t * total - lengths[i - 1]) / segment);
            }, duration, target);
        }
    }

    /// <summary>An animation set up in the editor; here it only records whether it plays.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }
        public void DOPlay() => isPlaying = true;
        public void DOKill() => isPlaying = false;
    }

    /// <summary>A path set up in the editor; the scripts only hold references to it.</summary>
    public class DOTweenPath : MonoBehaviour { }
}

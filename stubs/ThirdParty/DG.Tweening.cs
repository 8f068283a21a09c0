// Stand-in of the DOTween library (DG.Tweening): DOTween.To for a Vector3, Vector2 or Rect through a getter and setter, Transform.DOMove, OnComplete, DOTween.Clear (and the namespace DG.Tweening.Core, imported only); tweens advanced by the player loop and done after their duration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>一段补间: 开始时读起始值, 之后每帧按经过的时间写中间值, 到时长时写终值, 然后调 OnComplete.</summary>
    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool started;
        internal TweenCallback onComplete;
        internal abstract void Begin();
        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        internal Tweener(Action begin, Action<float> apply, float duration)
        {
            this.begin = begin;
            this.apply = apply;
            this.duration = duration;
        }
        internal override void Begin() { begin(); }
        internal override void Apply(float t) { apply(t); }

        /// <summary>默认的缓动 (先快后慢, OutQuad).</summary>
        internal static float Ease(float t) { return t >= 1f ? 1f : 1f - (1f - t) * (1f - t); }

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T startValue = default(T);
            return new Tweener(() => startValue = getter(), t => setter(t >= 1f ? endValue : lerp(startValue, endValue, Ease(t))), duration);
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(Tweener.Make(getter, setter, endValue, duration, Vector3.LerpUnclamped));
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return DOTweenComponent.Add(Tweener.Make(getter, setter, endValue, duration, Vector2.LerpUnclamped));
        }
        public static Tweener To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
        {
            return DOTweenComponent.Add(Tweener.Make(getter, setter, endValue, duration, (a, b, t) =>
                new Rect(Mathf.LerpUnclamped(a.x, b.x, t), Mathf.LerpUnclamped(a.y, b.y, t), Mathf.LerpUnclamped(a.width, b.width, t), Mathf.LerpUnclamped(a.height, b.height, t))));
        }
        /// <summary>去掉所有补间 (不调 OnComplete).</summary>
        public static void Clear(bool destroy = false) { DOTweenComponent.Clear(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored here, while DOTween with snapping set to true rounds the tweened
            // values to whole numbers.
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>场景外的 [DOTween] 物体: 每帧推进所有补间, 做完的移除.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Tweener tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
            return tween;
        }
        internal static void Clear() { if (instance != null) instance.tweens.Clear(); }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                if (!tween.started)
                {
                    tween.started = true;
                    tween.Begin();
                }
                else tween.elapsed += Time.deltaTime;
                float t = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                tween.Apply(t);
                if (t >= 1f)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
}

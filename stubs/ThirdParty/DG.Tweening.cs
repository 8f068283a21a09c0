// Stand-in of the DOTween library (DG.Tweening): DOTween.To tweening a Vector3 through a getter and setter, advanced by the player loop and done after its duration.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>一段补间: 开始时读起始值, 之后每帧按经过的时间写中间值, 到时长时写终值.</summary>
    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool started;
        internal abstract void Begin();
        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 startValue;
        internal Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }
        internal override void Begin() { startValue = getter(); }
        /// <summary>默认的缓动 (先快后慢, OutQuad).</summary>
        internal override void Apply(float t)
        {
            float e = t >= 1f ? 1f : 1f - (1f - t) * (1f - t);
            setter(t >= 1f ? endValue : Vector3.LerpUnclamped(startValue, endValue, e));
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var tween = new Tweener(getter, setter, endValue, duration);
            DOTweenComponent.Add(tween);
            return tween;
        }
    }

    /// <summary>场景外的 [DOTween] 物体: 每帧推进所有补间, 做完的移除.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.started)
                {
                    tween.started = true;
                    tween.Begin();
                }
                else tween.elapsed += Time.deltaTime;
                float t = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                tween.Apply(t);
                if (t >= 1f) tweens.Remove(tween);
            }
        }
    }
}

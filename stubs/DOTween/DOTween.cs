// Stand-in for DOTween (namespace DG.Tweening): value tweens made with DOTween.To or
// Transform.DOScale advance each frame by Time.deltaTime (hooked on UnityEngine.Host.onFrame),
// call OnUpdate after each step, and end on their target value.
// DOTween.Complete(target) ends matching tweens at once. As DOTween's safe mode does, a
// tween whose target is destroyed, or whose setter throws, is killed.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target;
        internal float duration, elapsed;
        internal TweenCallback onUpdate;

        internal abstract void Apply(float t);

        // DOTween's default ease, OutQuad.
        internal float Eased(float t)
        {
            return t * (2 - t);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public class TweenerCore<T> : Tweener
    {
        T start, end;
        bool started;
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly System.Func<T, T, float, T> lerp;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, System.Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        // The start value is read when the tween first moves, as DOTween does.
        internal override void Apply(float t)
        {
            if (!started) { start = getter(); started = true; }
            setter(t >= 1 ? end : lerp(start, end, Eased(t)));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t)); }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return Add(new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t)); }

        static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            Host.onFrame -= Update;
            Host.onFrame += Update;
            return tween;
        }

        // Ends every tween whose target is the given object; returns how many.
        public static int Complete(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (targetOrId == null || !targetOrId.Equals(tween.target)) continue;
                tweens.Remove(tween);
                if (Step(tween, 1)) count++;
            }
            return count;
        }

        static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                tween.elapsed += Time.deltaTime;
                float t = tween.elapsed;
                float progress = tween.duration > 0 ? Mathf.Min(1, t / tween.duration) : 1;
                if (progress >= 1) tweens.Remove(tween);
                if (!Step(tween, progress)) tweens.Remove(tween);
            }
        }

        // Moves a tween to the given progress and calls its callbacks; false if it was killed.
        static bool Step(Tween tween, float progress)
        {
            Object unityTarget = tween.target as Object;
            if (tween.target is Object && unityTarget == null) return false;
            try { tween.Apply(progress); }
            catch (System.Exception e)
            {
                Debug.LogWarning("DOTween: tween killed, its target is gone or its setter failed: " + e.Message);
                return false;
            }
            if (tween.onUpdate != null) tween.onUpdate();
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
        }
    }
}

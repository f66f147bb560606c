// Stand-in for DOTween (DG.Tweening): DOLocalMoveX / DOLocalMoveY move a transform's local x or y
// to the end value over the duration (OutQuad unless SetEase says otherwise), on scaled time, or
// on unscaled time after SetUpdate(true). A hidden runner kept across scenes steps them each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutBack }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal float duration, elapsed;

        /// <summary>Moves the tween on; false once it is over or its target is gone.</summary>
        internal bool Step()
        {
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            var t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            return Apply(ease == Ease.OutBack ? (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1 : t * (2 - t)) && t < 1f;
        }

        internal abstract bool Apply(float eased);
    }

    public class Tweener : Tween
    {
        internal Transform target;
        internal int axis;
        internal float start, end;
        internal bool snapping;

        internal override bool Apply(float eased)
        {
            if (target == null) return false;
            var p = target.localPosition;
            var v = start + (end - start) * eased;
            p[axis] = snapping ? Mathf.Round(v) : v;
            target.localPosition = p;
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(new Tweener { target = target, axis = 0, start = target.localPosition.x, end = endValue, duration = duration, snapping = snapping });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(new Tweener { target = target, axis = 1, start = target.localPosition.y, end = endValue, duration = duration, snapping = snapping });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }
    }

    /// <summary>The hidden object that steps every running tween each frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Tweener tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
            return tween;
        }

        void Update() => tweens.RemoveAll(t => !t.Step());
    }
}

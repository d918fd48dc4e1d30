// Working replacement for DOTween (DG.Tweening), written from the game's calls: tweens over game time,
// advanced every frame by an updater object the package makes for itself; sequences with loops and Yoyo.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eleven eases exist here. DOTween's Ease also has other families, such as Expo,
    /// Elastic, Back and Bounce.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, started, killed, complete;
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Puts the tween at elapsed time t (loops included).</summary>
        internal void Goto(float t)
        {
            if (!started) { started = true; Begin(); }
            if (duration <= 0) { Apply(1f); return; }
            int loop = Mathf.Min((int)(t / duration), loops < 0 ? int.MaxValue : loops - 1);
            float local = Mathf.Min(t - loop * duration, duration) / duration;
            // Only Yoyo is handled here, so LoopType.Incremental plays like Restart, with each
            // loop running from the same start to the same end. In DOTween, Incremental moves the
            // end values onward by the full change on each loop.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1f - local;
            Apply(Eval(ease, local));
        }
        internal abstract void Begin();
        internal abstract void Apply(float eased);

        internal static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        internal void Advance(float dt)
        {
            if (killed || !playing || complete) return;
            if (!started) { started = true; Begin(); }
            elapsed = Mathf.Min(elapsed + dt, FullDuration);
            Goto(elapsed);
            if (elapsed >= FullDuration)
            {
                complete = true;
                playing = false;
                killed = true;
            }
        }

        public void Kill(bool complete = false) { if (complete && !killed) Goto(FullDuration); killed = true; }
        public void Play() { if (!killed) playing = true; }
        public void Pause() => playing = false;
        public bool IsPlaying() => playing && !killed && !complete;
        public void Restart()
        {
            if (killed) return;
            elapsed = 0; complete = false; playing = true;
            if (started) Goto(0);
        }
    }

    public sealed class Tweener<T> : Tween
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;
        internal Tweener(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        { this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp; }
        internal override void Begin() => start = get();
        internal override void Apply(float e) { if (target is UnityEngine.Object o && !o) { killed = true; return; } set(e >= 1f ? end : lerp(start, end, e)); }
    }

    /// <summary>Appended tweens play one after another; loops and Yoyo apply to the whole.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t)> items = new List<(float, Tween)>();
        internal Sequence() { ease = Ease.Linear; }
        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((duration, t));
            duration += t.duration * Mathf.Max(1, t.loops);
            return this;
        }
        internal override void Begin() { }
        internal override void Apply(float e)
        {
            float time = e * duration;
            int cur = 0;
            for (int i = 0; i < items.Count; i++) if (items[i].at <= time + 1e-6f) cur = i;
            for (int i = 0; i <= cur && i < items.Count; i++)
            {
                var (at, t) = items[i];
                t.Goto(i < cur ? t.FullDuration : Mathf.Clamp(time - at, 0, t.FullDuration));
            }
        }
    }

    /// <summary>The updater object DOTween makes for itself: advances every tween each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Step(Time.deltaTime);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;
        static bool hooked;
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; Engine.resets.Add(() => { tweens.Clear(); updater = null; }); }
            if (updater == null)
            {
                var g = new GameObject("[DOTween]");
                updater = g.AddComponent<DOTweenComponent>();
            }
            t.ease = t is Sequence ? Ease.Linear : defaultEaseType;
            tweens.Add(t);
            return t;
        }
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray()) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }
        public static Sequence Sequence() => Add(new Sequence());
        public static bool IsTweening(object target, bool alsoCheckIfIsPlaying = false) =>
            tweens.Any(t => !t.killed && !t.complete && Equals(t.target, target) && (!alsoCheckIfIsPlaying || t.playing));
        public static int Kill(object target, bool complete = false)
        {
            var list = tweens.Where(t => !t.killed && Equals(t.target, target)).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = type; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 V(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        static float F(float a, float b, float t) => Mathf.LerpUnclamped(a, b, t);
        static Tweener<T> T<T>(object target, Func<T> get, Action<T> set, T end, float d, Func<T, T, float, T> lerp) => DOTween.Add(new Tweener<T>(target, get, set, end, d, lerp));
        /// <summary>
        /// The snapping argument is ignored here, so positions are never rounded. In DOTween,
        /// snapping set to true rounds each tweened value to a whole number.
        /// </summary>
        public static Tweener<Vector3> DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => T(t, () => t.position, v => t.position = v, end, d, V);
        /// <summary>
        /// The mode argument is ignored here: every mode slerps from the current rotation to
        /// Quaternion.Euler(end) by the shortest way. Unlike DOTween, FastBeyond360 cannot turn
        /// past 360 degrees, and WorldAxisAdd and LocalAxisAdd set the rotation instead of adding
        /// to it.
        /// </summary>
        public static Tweener<Quaternion> DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            T(t, () => t.rotation, v => t.rotation = v, Quaternion.Euler(end), d, Quaternion.SlerpUnclamped);
        public static Tweener<Vector3> DOScale(this Transform t, Vector3 end, float d) => T(t, () => t.localScale, v => t.localScale = v, end, d, V);
        public static Tweener<float> DOScaleX(this Transform t, float end, float d) => T(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, d, F);
        public static Tweener<float> DOScaleY(this Transform t, float end, float d) => T(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, d, F);
        public static Tweener<float> DOScaleZ(this Transform t, float end, float d) => T(t, () => t.localScale.z, v => t.localScale = new Vector3(t.localScale.x, t.localScale.y, v), end, d, F);
        public static Tweener<Color> DOColor(this Light l, Color end, float d) => T(l, () => l.color, v => l.color = v, end, d, (a, b, s) => a + (b - a) * s);
        public static Tweener<float> DOIntensity(this Light l, float end, float d) => T(l, () => l.intensity, v => l.intensity = v, end, d, F);
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }
}

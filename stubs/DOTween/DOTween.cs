// Replacement for DOTween (DG.Tweening), not DOTween's code: the members the game's scripts call,
// moving values for real over the engine stand-in's simulated time. A kept updater object drives
// the tweens each frame; a tween starts on the next update and reads its start value then.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist in this stub; DOTween defines many more, such as Linear and InOutSine.
    /// </summary>
    public enum Ease { OutQuad, OutBounce }

    public abstract class Tween
    {
        internal Object target;
        internal float duration, position;
        internal int loops = 1;
        internal bool autoKill = DOTween.defaultAutoKill, unscaled, relative, backwards, started, complete, killed, playing = true;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onRewind;

        // Killed, or its target destroyed.
        internal virtual bool gone { get { return killed || !ReferenceEquals(target, null) && target == null; } }

        internal abstract void Startup();

        // Moves from one position to another, applying what lies between.
        internal abstract void Goto(float from, float to, bool first);

        internal void Update(float dt)
        {
            if (!playing)
                return;
            float from = position;
            bool first = false;
            if (backwards)
            {
                position = Math.Max(0, position - dt);
                Goto(from, position, false);
                if (position == 0)
                {
                    playing = false;
                    if (onRewind != null) onRewind();
                }
                return;
            }
            position += dt;
            if (position < 0)
                return;
            if (!started)
            {
                started = first = true;
                from = 0;
                Startup();
            }
            while (position >= duration && !complete)
            {
                Goto(from, duration, first);
                // Only loops == -1 repeats here; any other count plays once, unlike DOTween, where
                // SetLoops(n) with n above 1 plays the tween n times.
                if (loops == -1 && duration > 0)
                {
                    position -= duration;
                    from = 0;
                    first = true;
                    continue;
                }
                position = duration;
                complete = true;
                playing = false;
                if (onComplete != null) onComplete();
                if (autoKill) killed = true;
                return;
            }
            if (!complete)
                Goto(from, position, first);
        }
    }

    public sealed class Tweener : Tween
    {
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 start, end;
        internal Func<float, Vector3> shake;

        internal override void Startup()
        {
            start = getter();
            if (relative)
                end += start;
        }

        internal override void Goto(float from, float to, bool first)
        {
            float p = duration > 0 ? to / duration : 1;
            setter(shake != null ? start + shake(p) : Vector3.LerpUnclamped(start, end, Eased(p)));
        }

        float Eased(float t)
        {
            if (ease == Ease.OutQuad)
                return 1 - (1 - t) * (1 - t);
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + .75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + .9375f;
            return n * (t -= 2.625f / d) * t + .984375f;
        }
    }

    public sealed class Sequence : Tween
    {
        internal List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        internal List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        internal float lastStart;

        internal override bool gone { get { return base.gone || items.Exists(i => i.Value.gone); } }

        internal override void Startup() { }

        // Only the tweens whose time lies between the two positions are applied; each reads its
        // start value when the sequence first reaches it.
        internal override void Goto(float from, float to, bool first)
        {
            float lo = Math.Min(from, to), hi = Math.Max(from, to);
            foreach (var item in items)
            {
                var t = item.Value;
                if (item.Key > hi || item.Key + t.duration < lo)
                    continue;
                if (!t.started)
                {
                    t.started = true;
                    t.Startup();
                }
                t.Goto(0, Math.Clamp(to - item.Key, 0, t.duration), false);
            }
            if (to > from || first)
                foreach (var c in callbacks)
                    if ((first ? c.Key >= from : c.Key > from) && c.Key <= to)
                        c.Value();
        }
    }

    public static class DOTween
    {
        public static bool defaultAutoKill = true;
        internal static List<Tween> tweens = new List<Tween>();
        static Updater updater;

        public static void Init() { Start(); }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static void KillAll()
        {
            foreach (var t in tweens)
                t.killed = true;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            Start();
            tweens.Add(t);
            return t;
        }

        static void Start()
        {
            if (updater == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
            }
        }

        internal static Coroutine WaitWhile(Func<bool> condition)
        {
            Start();
            return updater.StartCoroutine(While(condition));
        }

        static IEnumerator While(Func<bool> condition)
        {
            while (condition())
                yield return null;
        }

        class Updater : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToArray())
                {
                    if (!t.gone)
                        t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                    if (t.gone)
                        tweens.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        // true: runs on unscaled time.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        // -1 loops for ever, restarting each time.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.position = -delay; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }

        // A tween put in a sequence is played by the sequence alone.
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.tweens.Remove(t);
            s.lastStart = s.duration;
            s.items.Add(new KeyValuePair<float, Tween>(s.lastStart, t));
            s.duration += t.duration;
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            DOTween.tweens.Remove(t);
            s.items.Add(new KeyValuePair<float, Tween>(s.lastStart, t));
            s.duration = Math.Max(s.duration, s.lastStart + t.duration);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.callbacks.Add(new KeyValuePair<float, TweenCallback>(s.duration, callback));
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Runs back to the start, then calls OnRewind.
        public static void PlayBackwards(this Tween t)
        {
            t.backwards = t.playing = true;
            t.complete = false;
        }

        public static bool IsBackwards(this Tween t) { return t.backwards; }

        public static void Kill(this Tween t, bool complete = false)
        {
            // The complete argument is ignored, so the tween just stops where it is, unlike
            // DOTween, where Kill(true) first sends the tween to its end.
            if (t != null)
                t.killed = true;
        }

        public static Coroutine WaitForCompletion(this Tween t) { return DOTween.WaitWhile(() => !t.gone && !t.complete); }

        public static Coroutine WaitForRewind(this Tween t) { return DOTween.WaitWhile(() => !t.gone && (!t.backwards || t.position > 0)); }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return DOTween.Add(new Tweener { target = target, getter = getter, setter = setter, end = end, duration = duration });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, () => new Vector3(target.color.a, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0), duration);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, () => new Vector3(target.volume, 0), v => target.volume = v.x, new Vector3(endValue, 0), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, () => new Vector3(target.localPosition.x, 0), v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => new Vector3(target.localPosition.y, 0), v => target.localPosition = new Vector3(target.localPosition.x, v.x, target.localPosition.z), new Vector3(endValue, 0), duration);
        }

        // Shakes the scale around its start, vibrato times, each turn off the last by up to
        // randomness degrees, fading out to the start scale.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            var offsets = new Vector3[vibrato];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < vibrato; i++, angle += 180 + UnityEngine.Random.Range(-randomness, randomness))
                offsets[i] = new Vector3((float)Math.Cos(angle * Math.PI / 180), (float)Math.Sin(angle * Math.PI / 180)) * strength;
            var t = To(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration);
            t.shake = p => p >= 1 ? Vector3.zero : offsets[(int)(p * vibrato)] * (fadeOut ? 1 - p : 1);
            return t;
        }

        public static void DOKill(this Component target, bool complete = false)
        {
            // The complete argument is ignored here too, unlike DOTween, where DOKill(true)
            // completes the target's tweens before killing them.
            foreach (var t in DOTween.tweens)
                if (t.target == (object)target)
                    t.killed = true;
        }
    }
}

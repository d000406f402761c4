// Stand-in for DOTween's manager (DOTween) and its extension methods; tweens advance on Engine.ticked.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening {
    public static class DOTween {
        static readonly List<Tween> active = new List<Tween>();

        static DOTween() {
            Engine.ticked += Update;
            Engine.resetting += Clear;
        }

        static void Update(float dt) {
            // Tweens made during this pass (callbacks) start on the next tick. Like DOTween, a
            // callback that throws is reported and kills its tween; the others go on.
            foreach (var t in active.ToArray()) {
                if (t.killed || t.owner != null) {
                    continue;
                }
                if (t.TargetGone()) {
                    t.KillTween();
                    continue;
                }
                try {
                    t.Step(dt);
                } catch (Exception e) {
                    Engine.ReportException(e);
                    t.KillTween();
                }
            }
            active.RemoveAll(t => t.killed || t.owner != null);
        }

        static void Clear() {
            foreach (var t in active) {
                t.killed = true;
            }
            active.Clear();
        }

        internal static T Add<T>(T t) where T : Tween {
            active.Add(t);
            return t;
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) {
            return Add(new ValueTweener<T>(target, get, set, end, duration, lerp));
        }

        internal static float LerpF(float a, float b, float u) => a + (b - a) * u;
        internal static Vector3 LerpV(Vector3 a, Vector3 b, float u) =>
            new Vector3(LerpF(a.x, b.x, u), LerpF(a.y, b.y, u), LerpF(a.z, b.z, u));

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            return Make(null, () => getter(), v => setter(v), endValue, duration, LerpF);
        }

        // Kills the (not nested) tweens whose target is the given object; returns how many.
        public static int Kill(object target, bool complete = false) {
            int n = 0;
            foreach (var t in active.ToArray()) {
                if (!t.killed && t.owner == null && ReferenceEquals(t.target, target)) {
                    t.KillTween(complete);
                    n++;
                }
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }

        // Plays from the given value to the current one: the target jumps to the given value now.
        public static T From<T>(this T t) where T : Tweener {
            t.MakeFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Append(t);
        public static Sequence Join(this Sequence s, Tween t) => s.Join(t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t, null);
        public static Sequence AppendInterval(this Sequence s, float interval) => s.AppendInterval(interval);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.duration, null, callback);
    }

    public static class TweenExtensions {
        public static T Play<T>(this T t) where T : Tween {
            if (t != null) {
                t.playing = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween {
            if (t != null) {
                t.playing = false;
            }
            return t;
        }

        public static void Kill(this Tween t, bool complete = false) {
            t?.KillTween(complete);
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, DOTween.LerpV);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) {
            return MoveAxis(target, false, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) {
            return MoveAxis(target, false, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) {
            return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.LerpV);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) {
            return MoveAxis(target, true, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) {
            return MoveAxis(target, true, 1, endValue, duration);
        }

        // Tweens one axis (0 = x, 1 = y) of the world or local position, leaving the others.
        static Tweener MoveAxis(Transform target, bool local, int axis, float endValue, float duration) {
            return DOTween.Make(target, () => {
                var p = local ? target.localPosition : target.position;
                return axis == 0 ? p.x : p.y;
            }, value => {
                var p = local ? target.localPosition : target.position;
                if (axis == 0) {
                    p.x = value;
                } else {
                    p.y = value;
                }
                if (local) {
                    target.localPosition = p;
                } else {
                    target.position = p;
                }
            }, endValue, duration, DOTween.LerpF);
        }

        // Moves to endValue while y gets |sin| arcs of height jumpPower, one per jump.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) {
            // DOTween's own DOJump raises and lowers y with OutQuad-eased Yoyo loops over a linear
            // move; this stub instead adds |sin| arcs of the same height to a linear move.
            var arc = DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration,
                (a, b, u) => {
                    var p = DOTween.LerpV(a, b, u);
                    p.y += jumpPower * Math.Abs((float)Math.Sin(Math.PI * Math.Max(numJumps, 1) * u));
                    return p;
                }).SetEase(Ease.Linear);
            var s = DOTween.Sequence().Append(arc);
            s.target = target;
            return s;
        }

        // Rotates each euler angle the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) {
            return DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (a, b, u) => new Vector3(a.x + Turn(a.x, b.x) * u, a.y + Turn(a.y, b.y) * u, a.z + Turn(a.z, b.z) * u));
        }

        static float Turn(float from, float to) {
            float d = (to - from) % 360f;
            if (d > 180f) {
                d -= 360f;
            } else if (d < -180f) {
                d += 360f;
            }
            return d;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), duration, DOTween.LerpV);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) {
            return DOTween.Make(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, DOTween.LerpF);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) {
            return DOTween.Make(target, () => target.color.a, a => {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, DOTween.LerpF);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration) {
            return DOTween.Make(target, () => target.color.a, a => {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, DOTween.LerpF);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}

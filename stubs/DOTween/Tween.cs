// Stand-in for DOTween's tween types (Tween, Tweener, Sequence, Ease, LoopType), run on the engine's clock.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening {
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween also has LoopType.Incremental; this stub offers only Restart and Yoyo.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween defines many more eases, such as InSine or OutBounce; this stub has only these
    /// eight.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InOutCirc }

    public abstract class Tween {
        internal object target;
        internal float duration;          // one loop
        internal float delay;
        internal int loops = 1;           // -1: forever
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal Sequence owner;          // set when nested: then only the sequence moves it
        internal bool playing = true, started, killed, complete, autoKill = true;
        internal bool fresh = true;       // nothing rendered since start / rewind
        internal float fullPos;           // last rendered position, all loops
        float elapsed, delayElapsed;      // root playhead

        internal float FullDuration =>
            duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);

        internal bool TargetGone() => target is UnityEngine.Object o && o == null;

        protected virtual void Startup() { }

        // Moves the playhead of one loop pass from a to b (times already eased, in 0..duration).
        internal abstract void Render(float a, float b, bool inclusive, bool callbacks);

        internal virtual void Rewind() { }

        // Root update by the manager.
        internal void Step(float dt) {
            if (killed || !playing || complete) {
                return;
            }
            if (delayElapsed < delay) {
                delayElapsed += dt;
                if (delayElapsed < delay) {
                    return;
                }
                dt = delayElapsed - delay;
            }
            elapsed += dt;
            GotoFull(elapsed, true);
            if (!killed && elapsed >= FullDuration) {
                complete = true;
                if (autoKill) {
                    KillTween();
                }
            }
        }

        internal void GotoFull(float f, bool callbacks) {
            if (killed) {
                return;
            }
            if (!started) {
                started = true;
                Startup();
            }
            float full = FullDuration;
            f = Math.Clamp(f, 0f, full);
            bool wasComplete = !fresh && fullPos >= full;
            if (duration <= 0f) {
                if (fresh) {
                    Render(0f, 0f, true, callbacks);
                }
                fresh = false;
            } else if (fresh || f >= fullPos) {
                Split(fullPos, out int lk, out float lp);
                Split(f, out int tk, out float tp);
                for (int k = lk; k <= tk && !killed; k++) {
                    bool newPass = k > lk;
                    bool restart = newPass && loopType == LoopType.Restart;
                    if (restart) {
                        Rewind();
                    }
                    Render(Map(k, newPass ? 0f : lp), Map(k, k == tk ? tp : duration), fresh || restart, callbacks);
                    fresh = false;
                }
            } else {
                Split(fullPos, out int lk, out float lp);
                Split(f, out int tk, out float tp);
                for (int k = lk; k >= tk && !killed; k--) {
                    Render(Map(k, k == lk ? lp : duration), Map(k, k == tk ? tp : 0f), false, callbacks);
                }
            }
            fullPos = f;
            if (!killed && callbacks && f >= full && !wasComplete && onComplete != null) {
                onComplete();
            }
        }

        void Split(float f, out int loop, out float pos) {
            loop = f > 0f ? (int)Math.Ceiling(f / duration) - 1 : 0;
            pos = Math.Clamp(f - loop * duration, 0f, duration);
        }

        // Position in a pass -> eased timeline time (a Yoyo pass runs backwards).
        float Map(int loop, float pos) {
            float t = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
            return Easing.Evaluate(ease, t / duration) * duration;
        }

        internal void KillTween(bool completeFirst = false) {
            if (killed) {
                return;
            }
            if (completeFirst && !float.IsInfinity(FullDuration)) {
                GotoFull(FullDuration, true);
            }
            killed = true;
        }

        // Back to the start values (captured ones are kept) and playing again.
        internal void Restart() {
            if (killed) {
                return;
            }
            if (started) {
                GotoFull(0f, false);
                Rewind();
            }
            fresh = true;
            fullPos = elapsed = delayElapsed = 0f;
            complete = false;
            playing = true;
        }
    }

    public abstract class Tweener : Tween {
        internal Tweener() {
            ease = Ease.OutQuad;
        }

        internal abstract void MakeFrom();
    }

    // A tweener over one value of type T, read and written through getter/setter.
    internal sealed class ValueTweener<T> : Tweener {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        T start, end;

        internal ValueTweener(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Startup() {
            start = get();
        }

        internal override void MakeFrom() {
            start = end;
            end = get();
            set(start);
            started = true;
        }

        internal override void Render(float a, float b, bool inclusive, bool callbacks) {
            if (!TargetGone()) {
                set(lerp(start, end, duration > 0f ? b / duration : 1f));
            }
        }
    }

    public sealed class Sequence : Tween {
        struct Item {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        List<Item> sorted;
        float lastStart;

        internal Sequence() {
            ease = Ease.Linear;
        }

        internal Sequence Add(float at, Tween t, TweenCallback callback) {
            if (t != null) {
                t.owner = this;
                at += t.delay;
                duration = Math.Max(duration, at + t.FullDuration);
                lastStart = at;
            }
            duration = Math.Max(duration, at);
            items.Add(new Item { at = at, tween = t, callback = callback });
            sorted = null;
            return this;
        }

        internal Sequence Append(Tween t) => Add(duration, t, null);
        internal Sequence Join(Tween t) => Add(lastStart, t, null);
        internal Sequence AppendInterval(float interval) {
            duration += interval;
            return this;
        }

        internal override void Render(float a, float b, bool inclusive, bool callbacks) {
            sorted ??= items.OrderBy(i => i.at).ToList();
            if (b >= a) {
                foreach (var it in sorted) {
                    if (killed) {
                        return;
                    }
                    if (it.tween == null) {
                        if (callbacks && it.at <= b && (it.at > a || (inclusive && it.at == a))) {
                            it.callback();
                        }
                    } else if (it.at <= b && it.at + it.tween.FullDuration >= a) {
                        it.tween.GotoFull(b - it.at, callbacks);
                    }
                }
            } else {
                for (int i = sorted.Count - 1; i >= 0 && !killed; i--) {
                    var it = sorted[i];
                    if (it.tween == null) {
                        if (callbacks && it.at < a && it.at >= b) {
                            it.callback();
                        }
                    } else if (it.tween.started && it.at <= a && it.at + it.tween.FullDuration >= b) {
                        it.tween.GotoFull(b - it.at, callbacks);
                    }
                }
            }
        }

        // Puts the nested tweens back to their start, last first, so the next pass replays them.
        internal override void Rewind() {
            for (int i = items.Count - 1; i >= 0; i--) {
                var t = items[i].tween;
                if (t != null && t.started) {
                    t.GotoFull(0f, false);
                    t.Rewind();
                    t.fresh = true;
                }
            }
        }
    }

    static class Easing {
        internal static float Evaluate(Ease ease, float t) {
            double x = t;
            switch (ease) {
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * x) - 1));
                case Ease.OutQuad: return (float)(1 - (1 - x) * (1 - x));
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
                case Ease.InCubic: return (float)(x * x * x);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
                case Ease.InOutCirc: return (float)(x < 0.5
                    ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2
                    : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                default: return t;
            }
        }
    }
}

// Stand-in for the Unity engine's Input (touches and keys fed by the host, no device).
using System.Collections.Generic;

namespace UnityEngine {
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    /// <summary>
    /// Carries only fingerId, position and phase; Unity's Touch also has deltaPosition, tapCount
    /// and more.
    /// </summary>
    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input {
        enum Kind { Begin, Move, End }

        struct Queued {
            public Kind kind;
            public int fingerId;
            public Vector2 position;
        }

        static readonly List<Touch> touches = new List<Touch>();
        static readonly List<Queued> queue = new List<Queued>();
        static readonly List<KeyCode> pressed = new List<KeyCode>();
        static readonly List<KeyCode> keysDown = new List<KeyCode>();

        static Input() {
            Engine.resetting += Clear;
        }

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        /// <summary>
        /// This stub has no GetKey or GetKeyUp; a key given to PressKey reads as down for the one
        /// frame after it, and never as held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Host-only: queued, seen from the next frame.
        public static void BeginTouch(int fingerId, Vector2 screenPosition) {
            queue.Add(new Queued { kind = Kind.Begin, fingerId = fingerId, position = screenPosition });
        }

        public static void MoveTouch(int fingerId, Vector2 screenPosition) {
            queue.Add(new Queued { kind = Kind.Move, fingerId = fingerId, position = screenPosition });
        }

        public static void EndTouch(int fingerId) {
            queue.Add(new Queued { kind = Kind.End, fingerId = fingerId });
        }

        public static void PressKey(KeyCode key) {
            pressed.Add(key);
        }

        // Called by the engine at the start of each frame. A finger changes at most once per frame,
        // so a touch begun and ended before one Tick is seen as Began, then Ended the frame after.
        internal static void BeginFrame() {
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++) {
                Touch t = touches[i];
                t.phase = TouchPhase.Stationary;
                touches[i] = t;
            }

            var changed = new HashSet<int>();
            var waiting = new List<Queued>();
            foreach (Queued q in queue) {
                if (changed.Contains(q.fingerId)) {
                    waiting.Add(q);
                    continue;
                }
                changed.Add(q.fingerId);
                int index = touches.FindIndex(t => t.fingerId == q.fingerId);
                if (q.kind == Kind.Begin) {
                    var touch = new Touch { fingerId = q.fingerId, position = q.position, phase = TouchPhase.Began };
                    if (index >= 0) {
                        touches[index] = touch;
                    } else {
                        touches.Add(touch);
                    }
                } else if (index >= 0) {
                    Touch t = touches[index];
                    if (q.kind == Kind.Move) {
                        t.position = q.position;
                        t.phase = TouchPhase.Moved;
                    } else {
                        t.phase = TouchPhase.Ended;
                    }
                    touches[index] = t;
                }
            }
            queue.Clear();
            queue.AddRange(waiting);

            keysDown.Clear();
            keysDown.AddRange(pressed);
            pressed.Clear();
        }

        static void Clear() {
            touches.Clear();
            queue.Clear();
            pressed.Clear();
            keysDown.Clear();
        }
    }
}

// Stand-in for the Lean Touch gesture library (swipes only, read from the engine stand-in's Input).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch {
    public class LeanFinger {
        public Vector2 StartScreenPosition;
        public Vector2 ScreenPosition;

        public Vector2 SwipeScreenDelta {
            get { return ScreenPosition - StartScreenPosition; }
        }
    }

    /// <summary>
    /// Lean Touch's LeanTouch is a MonoBehaviour that must be in the scene to raise events; here a
    /// static class polls Input on every engine tick without one.
    /// </summary>
    public static class LeanTouch {
        // Screen pixels a finger must move between down and up to count as a swipe.
        public const float SwipeThreshold = 50f;

        public static event System.Action<LeanFinger> OnFingerSwipe;

        static readonly Dictionary<int, LeanFinger> fingers = new Dictionary<int, LeanFinger>();

        static LeanTouch() {
            Engine.ticked += Update;
            Engine.resetting += Clear;
        }

        static void Update(float deltaTime) {
            for (int i = 0; i < Input.touchCount; i++) {
                UnityEngine.Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began || !fingers.TryGetValue(touch.fingerId, out LeanFinger finger)) {
                    finger = new LeanFinger { StartScreenPosition = touch.position };
                    fingers[touch.fingerId] = finger;
                }
                finger.ScreenPosition = touch.position;
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                    fingers.Remove(touch.fingerId);
                    if (finger.SwipeScreenDelta.magnitude >= SwipeThreshold) {
                        OnFingerSwipe?.Invoke(finger);
                    }
                }
            }
        }

        static void Clear() {
            fingers.Clear();
            OnFingerSwipe = null;
        }
    }
}

// Stand-in for the Unity engine's UnityEvent (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    // Serializable: a cloned object gets its own event, without the runtime listeners (as in Unity).
    [Serializable]
    public class UnityEvent {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) {
            listeners.Add(call);
        }

        // Listeners are copied first, so one may add listeners while it runs.
        public void Invoke() {
            foreach (UnityAction call in listeners.ToArray()) {
                call();
            }
        }
    }
}

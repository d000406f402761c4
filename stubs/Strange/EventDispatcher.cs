// Stand-in for strange's event dispatcher (api and impl): listeners keyed by event objects.
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.eventdispatcher.api {
    public delegate void EventCallback(IEvent payload);
    public delegate void EmptyCallback();

    /// <summary>
    /// Unlike strange's IEvent, this one has no target property, only type and data.
    /// </summary>
    public interface IEvent {
        object type { get; set; }
        object data { get; set; }
    }

    public interface IEventDispatcher {
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl {
    using strange.extensions.dispatcher.eventdispatcher.api;

    public class TmEvent : IEvent {
        public object type { get; set; }
        public object data { get; set; }

        public TmEvent(object type, object data) {
            this.type = type;
            this.data = data;
        }
    }

    public class EventDispatcher : IEventDispatcher {
        readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();

        // Set by the context on its own dispatcher: runs the commands bound to the event.
        internal Action<IEvent> afterListeners;

        public void AddListener(object evt, EventCallback callback) {
            Add(evt, callback);
        }

        public void AddListener(object evt, EmptyCallback callback) {
            Add(evt, callback);
        }

        public void RemoveListener(object evt, EventCallback callback) {
            Remove(evt, callback);
        }

        public void RemoveListener(object evt, EmptyCallback callback) {
            Remove(evt, callback);
        }

        public void Dispatch(object eventType) {
            Dispatch(eventType, null);
        }

        public void Dispatch(object eventType, object data) {
            // This stub always wraps eventType in a new TmEvent, even when it is already an
            // IEvent; strange passes an IEvent given as the event type on as the event itself.
            IEvent payload = new TmEvent(eventType, data);
            List<Delegate> list;
            if (listeners.TryGetValue(eventType, out list)) {
                // A copy, so listeners may add or remove listeners while this runs.
                foreach (Delegate callback in list.ToArray()) {
                    if (callback is EventCallback withEvent) {
                        withEvent(payload);
                    } else {
                        ((EmptyCallback)callback)();
                    }
                }
            }
            if (afterListeners != null) {
                afterListeners(payload);
            }
        }

        void Add(object evt, Delegate callback) {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list)) {
                list = new List<Delegate>();
                listeners[evt] = list;
            }
            if (!list.Contains(callback)) {
                list.Add(callback);
            }
        }

        void Remove(object evt, Delegate callback) {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list)) {
                list.Remove(callback);
            }
        }
    }
}

// Stand-in for strange's mediation: views, mediators and the binder that pairs them.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace strange.extensions.mediation.impl {
    public class View : MonoBehaviour {
        protected virtual void Awake() {
        }

        // Registers here, so the view's own Awake has finished before its mediator's OnRegister.
        protected virtual void Start() {
            if (MVCSContext.firstContext != null) {
                MVCSContext.firstContext.mediationBinder.Register(this);
            }
        }

        protected virtual void OnDestroy() {
        }
    }

    public class EventView : View {
        IEventDispatcher _dispatcher;

        // The view's own local dispatcher (not the context's).
        public IEventDispatcher dispatcher {
            get { return _dispatcher ?? (_dispatcher = new EventDispatcher()); }
            set { _dispatcher = value; }
        }
    }

    public class Mediator : MonoBehaviour {
        public virtual void OnRegister() {
        }
    }

    public class EventMediator : Mediator {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding {
        internal readonly Type viewType;
        internal Type mediatorType;

        internal MediationBinding(Type viewType) {
            this.viewType = viewType;
        }

        public MediationBinding To<T>() where T : Mediator {
            mediatorType = typeof(T);
            return this;
        }
    }

    public class MediationBinder {
        readonly MVCSContext context;
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

        internal MediationBinder(MVCSContext context) {
            this.context = context;
        }

        public MediationBinding Bind<T>() where T : View {
            MediationBinding binding = new MediationBinding(typeof(T));
            bindings[typeof(T)] = binding;
            return binding;
        }

        // Adds the mediator bound to the view's type (or a base type of it), injects the view and
        // then the mediator, and registers the mediator. A view with no binding is left alone.
        internal void Register(View view) {
            MediationBinding binding = null;
            for (Type type = view.GetType(); type != null && binding == null; type = type.BaseType) {
                bindings.TryGetValue(type, out binding);
            }
            if (binding == null) {
                return;
            }
            Mediator mediator = (Mediator)view.gameObject.AddComponent(binding.mediatorType);
            context.injectionBinder.Inject(view, null);
            context.injectionBinder.Inject(mediator, t => t == view.GetType() || t == binding.viewType ? view : null);
            mediator.OnRegister();
        }
    }
}

// Stand-in for strange's injection binder: Bind<T>() to a singleton or a value, [Inject] properties filled.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.injector.impl {
    public class InjectionBinding {
        internal readonly Type type;
        internal bool singleton;
        internal object value;
        internal bool injected;

        internal InjectionBinding(Type type) {
            this.type = type;
        }

        public InjectionBinding ToSingleton() {
            singleton = true;
            return this;
        }

        public InjectionBinding ToValue(object value) {
            this.value = value;
            return this;
        }
    }

    public class InjectionBinder {
        readonly MVCSContext context;
        readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();

        internal InjectionBinder(MVCSContext context) {
            this.context = context;
        }

        public InjectionBinding Bind<T>() {
            InjectionBinding binding = new InjectionBinding(typeof(T));
            bindings[typeof(T)] = binding;
            return binding;
        }

        public T GetInstance<T>() {
            return (T)GetInstance(typeof(T), null);
        }

        // The instance bound to a type (a new one each time unless a singleton or a value).
        object GetInstance(Type type, object target) {
            if (type == typeof(IEventDispatcher)) {
                return context.dispatcher;
            }
            InjectionBinding binding;
            if (!bindings.TryGetValue(type, out binding)) {
                throw new InvalidOperationException("strange: nothing is bound to " + type.FullName
                    + (target == null ? "" : " (asked for by " + target.GetType().FullName + ")"));
            }
            if (binding.value == null) {
                object made = Activator.CreateInstance(binding.type);
                if (!binding.singleton) {
                    Inject(made, null);
                    return made;
                }
                binding.value = made;
            }
            // Values and singletons get their own [Inject] properties once, on first request
            // (stored first, so two that name each other do not loop).
            if (!binding.injected) {
                binding.injected = true;
                Inject(binding.value, null);
            }
            return binding.value;
        }

        // Fills each public [Inject] property of target (declared or inherited); local answers
        // first for the types it knows (the view for a mediator, the event for a command).
        internal void Inject(object target, Func<Type, object> local) {
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
                if (!property.IsDefined(typeof(InjectAttribute), true)) {
                    continue;
                }
                object value = local == null ? null : local(property.PropertyType);
                property.SetValue(target, value ?? GetInstance(property.PropertyType, target));
            }
        }
    }
}

// Stand-in for strange's MVCS context: the binders, the shared dispatcher and the context view.
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.impl {
    public class ContextView : MonoBehaviour {
        public MVCSContext context { get; set; }
    }

    public class MVCSContext {
        // The first context started; views register with it.
        public static MVCSContext firstContext { get; private set; }

        static MVCSContext() {
            // Engine.Reset clears this, so the first context started after a reset takes the role
            // again.
            Engine.resetting += () => firstContext = null;
        }

        public IEventDispatcher dispatcher { get; private set; }
        public InjectionBinder injectionBinder { get; private set; }
        public MediationBinder mediationBinder { get; private set; }
        public CommandBinder commandBinder { get; private set; }

        public MVCSContext(MonoBehaviour view) {
            injectionBinder = new InjectionBinder(this);
            mediationBinder = new MediationBinder(this);
            commandBinder = new CommandBinder(this);
            EventDispatcher events = new EventDispatcher();
            events.afterListeners = commandBinder.Run;
            dispatcher = events;
        }

        public virtual MVCSContext Start() {
            if (firstContext == null) {
                firstContext = this;
            }
            mapBindings();
            Launch();
            return this;
        }

        protected virtual void mapBindings() {
        }

        /// <summary>
        /// Does nothing in this stub, whereas strange's MVCSContext.Launch dispatches
        /// ContextEvent.START.
        /// </summary>
        public virtual void Launch() {
        }
    }
}

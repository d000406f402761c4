// Stand-in for strange's commands: Bind(evt).To<TCommand>() runs a new command per dispatch of evt.
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.command.impl {
    /// <summary>
    /// Strange's Command also offers Retain, Release and Fail for asynchronous work; commands in
    /// this stub have only Execute and are done when it returns.
    /// </summary>
    public class Command {
        public virtual void Execute() {
        }
    }

    public class CommandBinding {
        internal readonly List<Type> commands = new List<Type>();

        public CommandBinding To<T>() where T : Command {
            commands.Add(typeof(T));
            return this;
        }
    }

    public class CommandBinder {
        readonly MVCSContext context;
        readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();

        internal CommandBinder(MVCSContext context) {
            this.context = context;
        }

        public CommandBinding Bind(object evt) {
            CommandBinding binding;
            if (!bindings.TryGetValue(evt, out binding)) {
                binding = new CommandBinding();
                bindings[evt] = binding;
            }
            return binding;
        }

        // Runs the commands bound to the event, in bind order, each a new injected instance.
        internal void Run(IEvent evt) {
            CommandBinding binding;
            if (!bindings.TryGetValue(evt.type, out binding)) {
                return;
            }
            foreach (Type type in binding.commands.ToArray()) {
                Command command = (Command)Activator.CreateInstance(type);
                context.injectionBinder.Inject(command, t => t == typeof(IEvent) ? evt : null);
                command.Execute();
            }
        }
    }
}

// Stand-in only (no Unity counterpart): drives the frames of the stand-in engine for the host and tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        public const float FixedStep = 1f / 60f;

        // Exceptions thrown by game code in a life cycle call, message or coroutine (also logged).
        public static List<string> errors = new List<string>();

        internal static event Action<float> ticked;
        internal static event Action resetting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class PendingInvoke {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        public static void Tick() {
            Time.frameCount++;
            // Every frame lasts exactly FixedStep and runs FixedUpdate exactly once, whereas
            // Unity's frames vary in length and may run FixedUpdate zero or several times.
            Time.deltaTime = FixedStep;
            Time.timeValue = Time.frameCount * (double)FixedStep;
            SceneManager.CompleteDueOperations();
            Input.BeginFrame();
            // Physics steps here before FixedUpdate is called; Unity calls FixedUpdate first and
            // simulates physics after it.
            Physics2D.Step();
            ForEachLive(mb => {
                if (!mb.started) {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }, false);
            ForEachLive(mb => Call(mb, "FixedUpdate"), true);
            ForEachLive(mb => Call(mb, "Update"), true);
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.Ready(false)) {
                    co.Step();
                }
            }
            foreach (PendingInvoke inv in invokes.ToArray()) {
                if (inv.due <= Time.timeValue + 1e-6) {
                    invokes.Remove(inv);
                    if (inv.target != null) {
                        Call(inv.target, inv.method);
                    }
                }
            }
            try {
                ticked?.Invoke(Time.deltaTime);
            } catch (Exception e) {
                ReportException(e);
            }
            ForEachLive(mb => Call(mb, "LateUpdate"), true);
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.Ready(true)) {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);
            objects.RemoveAll(go => go.destroyed);
        }

        public static void Run(float seconds) {
            int frames = (int)Math.Ceiling(seconds / FixedStep - 1e-3);
            for (int i = 0; i < frames; i++) {
                Tick();
            }
        }

        public static void Reset() {
            foreach (GameObject go in objects) {
                go.destroyed = true;
                foreach (Component c in go.components) {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            errors.Clear();
            Time.Reset();
            Random.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            resetting?.Invoke();
        }

        // Calls the method by name (with one parameter taking arg, or none) on every enabled
        // MonoBehaviour of go.
        internal static void Send(GameObject go, string method, object arg) {
            // If no component has the method, nothing happens and nothing is logged; Unity's
            // SendMessage logs an error by default when there is no receiver.
            foreach (Component c in go.components.ToArray()) {
                if (!(c is MonoBehaviour mb) || !mb.enabledValue || mb.destroyed) {
                    continue;
                }
                MethodInfo m = Find(mb.GetType(), method, 1);
                if (m != null && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) {
                    Invoke(mb, m, new[] { arg });
                } else if ((m = Find(mb.GetType(), method, 0)) != null) {
                    Invoke(mb, m, null);
                }
            }
        }

        // Live components of that type on objects active in hierarchy.
        internal static List<T> FindAll<T>() where T : Component {
            var list = new List<T>();
            foreach (GameObject go in objects.ToArray()) {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy) {
                    continue;
                }
                foreach (Component c in go.components) {
                    if (c is T t && !c.destroyed) {
                        list.Add(t);
                    }
                }
            }
            return list;
        }

        internal static void ReportException(Exception e) {
            if (e is TargetInvocationException && e.InnerException != null) {
                e = e.InnerException;
            }
            errors.Add(e.ToString());
            string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + where);
        }

        // Calls a parameterless life cycle method by name, if the type has one.
        internal static void Call(Component c, string method) {
            MethodInfo m = Find(c.GetType(), method, 0);
            if (m != null) {
                Invoke(c, m, null);
            }
        }

        static object Invoke(object target, MethodInfo m, object[] args) {
            try {
                return m.Invoke(target, args);
            } catch (Exception e) {
                ReportException(e);
                return null;
            }
        }

        // Most derived method of that name and parameter count, private and inherited included.
        static MethodInfo Find(Type type, string name, int parameters) {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        // Runs action on each enabled MonoBehaviour (started ones only, if asked) of the objects
        // active in hierarchy, in creation order; things made during the pass wait for the next.
        static void ForEachLive(Action<MonoBehaviour> action, bool startedOnly) {
            foreach (GameObject go in objects.ToArray()) {
                if (go.destroyed || go.isAsset) {
                    continue;
                }
                foreach (Component c in go.components.ToArray()) {
                    if (c is MonoBehaviour mb && mb.awoken && (mb.started || !startedOnly)
                            && mb.isActiveAndEnabled) {
                        action(mb);
                    }
                }
            }
        }

        internal static void AwakeAndEnable(Component c) {
            if (!(c is Behaviour b) || b.destroyed) {
                return;
            }
            // Awake runs here without checking activeInHierarchy, unlike Unity, which holds Awake
            // back until the object is active.
            if (!b.awoken) {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledValue && !b.destroyed && b.gameObject.activeInHierarchy) {
                Call(b, "OnEnable");
            }
        }

        // go's activeInHierarchy changed: Awake/OnEnable or OnDisable (and coroutines stopped)
        // for the part of its hierarchy that changed with it. A dying object counts as inactive,
        // so the engine's OnDisable reaches every enabled behaviour of an active destroyed object.
        internal static void ActivationChanged(GameObject go, bool becameActive) {
            foreach (GameObject node in Subtree(go, true)) {
                if (node.destroyed || (node.activeInHierarchy && !node.dying) != becameActive) {
                    continue;
                }
                foreach (Component c in node.components.ToArray()) {
                    if (becameActive) {
                        AwakeAndEnable(c);
                    } else if (c is Behaviour b && b.awoken && !b.destroyed) {
                        if (b.enabledValue) {
                            Call(b, "OnDisable");
                        }
                        if (b is MonoBehaviour mb) {
                            StopCoroutines(mb);
                        }
                    }
                }
            }
        }

        static List<GameObject> Subtree(GameObject go, bool activeChildrenOnly) {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) {
                foreach (Transform child in list[i].transform.children) {
                    if (!activeChildrenOnly || child.gameObject.activeSelfValue) {
                        list.Add(child.gameObject);
                    }
                }
            }
            return list;
        }

        internal static void StopCoroutines(MonoBehaviour mb) {
            foreach (Coroutine co in coroutines) {
                if (co.owner == (object)mb) {
                    co.done = true;
                }
            }
        }

        // Destroys at once: OnDisable and OnDestroy are sent, then the object compares == null.
        internal static void DestroyNow(Object obj) {
            if ((object)obj == null || obj.destroyed) {
                return;
            }
            if (obj is GameObject go) {
                if (go.dying) {
                    return;
                }
                List<GameObject> all = Subtree(go, false);
                foreach (GameObject node in all) {
                    node.dying = true;
                }
                if (go.activeInHierarchy) {
                    ActivationChanged(go, false);
                }
                foreach (GameObject node in all) {
                    foreach (Component c in node.components.ToArray()) {
                        if (c is Behaviour b && b.awoken) {
                            Call(b, "OnDestroy");
                        }
                    }
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject node in all) {
                    foreach (Component c in node.components) {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) {
                            StopCoroutines(mb);
                        }
                    }
                    node.destroyed = true;
                }
            } else if (obj is Transform) {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
            } else if (obj is Component comp) {
                if (comp is Behaviour b && b.awoken) {
                    if (b.enabledValue && comp.gameObject.activeInHierarchy) {
                        Call(b, "OnDisable");
                    }
                    Call(b, "OnDestroy");
                }
                if (comp is MonoBehaviour mb) {
                    StopCoroutines(mb);
                }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            } else {
                obj.destroyed = true;
            }
        }
    }
}

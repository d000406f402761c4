// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour (no rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string _name = "";

        public virtual string name {
            get { return _name; }
            set { _name = value; }
        }

        // Like Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original) {
            return Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Cloner.Clone(original);
        }

        public static void Destroy(Object obj) {
            Engine.DestroyNow(obj);
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal SceneData sceneData;   // used for roots; a child belongs to its root's scene
        internal bool isAsset;          // registered prefab: outside every scene, takes no part in frames
        internal bool dying;
        readonly Transform _transform;

        public GameObject(string name) {
            this.name = name;
            _transform = new Transform();
            _transform.gameObjectValue = this;
            components.Add(_transform);
            sceneData = SceneManager.SceneForNewObject();
            Engine.objects.Add(this);
        }

        public Transform transform {
            get { return _transform; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public bool activeSelf {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy {
            get {
                for (Transform t = _transform; (object)t != null; t = t.parentValue) {
                    if (!t.gameObjectValue.activeSelfValue || t.gameObjectValue.destroyed) {
                        return false;
                    }
                }
                return true;
            }
        }

        public Scene scene {
            get {
                GameObject root = _transform.root.gameObjectValue;
                return new Scene(root.isAsset ? null : root.sceneData);
            }
        }

        public void SetActive(bool value) {
            if (value == activeSelfValue || destroyed) {
                return;
            }
            bool before = activeInHierarchy;
            activeSelfValue = value;
            if (activeInHierarchy != before) {
                Engine.ActivationChanged(this, !before);
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            // Only the first type that a RequireComponent names (m_Type0) is added here; Unity
            // also adds the second and third types that the attribute can name.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(req.m_Type0) == null) {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            if (activeInHierarchy) {
                Engine.AwakeAndEnable(c);
            }
            return c;
        }

        public T GetComponent<T>() {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c) && !c.destroyed) {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects skipped unless includeInactive.
        void Collect<T>(List<T> list, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) {
                return;
            }
            foreach (Component c in components) {
                if (c is T t && !c.destroyed) {
                    list.Add(t);
                }
            }
            foreach (Transform child in _transform.children) {
                child.gameObjectValue.Collect(list, includeInactive);
            }
        }
    }

    public class Component : Object {
        internal GameObject gameObjectValue;

        public GameObject gameObject {
            get { return gameObjectValue; }
        }

        public Transform transform {
            get { return gameObjectValue.transform; }
        }

        public override string name {
            get { return gameObjectValue.name; }
            set { gameObjectValue.name = value; }
        }

        public T GetComponent<T>() {
            return gameObjectValue.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            return gameObjectValue.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component {
        internal bool enabledValue = true;
        internal bool awoken;

        public bool enabled {
            get { return enabledValue; }
            set {
                if (value == enabledValue) {
                    return;
                }
                enabledValue = value;
                if (awoken && !destroyed && gameObjectValue.activeInHierarchy) {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal bool isActiveAndEnabled {
            get { return enabledValue && !destroyed && gameObjectValue.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (destroyed || !gameObjectValue.activeInHierarchy) {
                Debug.LogErrorFormat("Coroutine couldn't be started because the game object '{0}' is inactive!", name);
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        // As in Unity, a name stops only coroutines started by that name; the game starts every
        // coroutine from an IEnumerator, so nothing stops here (see MissionView.ClearTimer).
        public void StopCoroutine(string methodName) {
        }

        public void StopAllCoroutines() {
            Engine.StopCoroutines(this);
        }

        // Calls the method by name after the delay (game time), unless this is destroyed first.
        public void Invoke(string methodName, float time) {
            Engine.invokes.Add(new Engine.PendingInvoke {
                target = this, method = methodName, due = Time.timeValue + time
            });
        }
    }

    // Deep clone of a GameObject hierarchy; references into the clone are remapped.
    static class Cloner {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original) {
            if ((object)original == null) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Unity can also instantiate Objects that are neither GameObjects nor components, such
            // as a Mesh; here any other Object fails this cast with an InvalidCastException.
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = MakeTree(srcGo, map, pairs);
            clone.name = srcGo.name + "(Clone)";
            foreach (var p in pairs) {
                CopyFields(p.Key, p.Value, map);
                if (p.Key is Behaviour b) {
                    ((Behaviour)p.Value).enabledValue = b.enabledValue;
                }
            }
            Transform ct = clone.transform, st = srcGo.transform;
            ct.localScale = st.localScale;
            ct.position = st.position;
            ct.eulerAngles = st.eulerAngles;
            clone.activeSelfValue = srcGo.activeSelfValue;
            if (clone.activeInHierarchy) {
                Engine.ActivationChanged(clone, true);
            }
            return (Object)map[original];
        }

        // Builds the objects and empty components (no life cycle yet: the clone starts inactive).
        static GameObject MakeTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
            var go = new GameObject(src.name);
            go.activeSelfValue = false;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components) {
                if (c is Transform || c.destroyed) {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectValue = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children.ToArray()) {
                GameObject childCopy = MakeTree(child.gameObject, map, pairs);
                childCopy.activeSelfValue = child.gameObject.activeSelfValue;
                childCopy.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type) {
            if (fieldCache.TryGetValue(type, out FieldInfo[] result)) {
                return result;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                    && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Unity's Instantiate copies only serialized fields (public or marked
                    // SerializeField, of serializable types). This copies every field that is not
                    // readonly, private ones included. It leaves out only fields marked
                    // NonSerialized and delegate fields.
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            fieldCache[type] = result;
            return result;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map) {
            foreach (FieldInfo f in Fields(src.GetType())) {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        // Objects inside the clone map to their copies; arrays, lists and [Serializable] classes
        // are copied; delegates are dropped; everything else is shared.
        static object Remap(object value, Dictionary<object, object> map) {
            if (value == null || value is string || value.GetType().IsValueType) {
                return value;
            }
            if (value is Delegate) {
                return null;
            }
            if (map.TryGetValue(value, out object mapped)) {
                return mapped;
            }
            if (value is Object) {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array) {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value) {
                    object v = Remap(item, map);
                    if (v != null || item == null) {
                        copy.Add(v);
                    }
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable)) {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // The map keeps one copy per original instance, so two fields that share an
                // instance still share one copy in the clone. Unity's serializer copies plain
                // Serializable classes by value, so each field gets its own copy.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Anything else, such as a Dictionary, is shared with the original. In Unity, such
            // fields, which it does not serialize, keep whatever the clone's own construction gave
            // them.
            return value;
        }
    }
}

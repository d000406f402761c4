// Stand-in for the Unity engine's scene management (scenes hold no content: the host builds it in sceneLoaded).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        bool _done;
        float _progress;
        Action<AsyncOperation> _completed;

        internal AsyncOperation(float progress) {
            _progress = progress;
        }

        public bool isDone { get { return _done; } }
        public float progress { get { return _progress; } }
        public bool allowSceneActivation { get; set; } = true;

        // Like Unity, a handler added after completion is called at once.
        public event Action<AsyncOperation> completed {
            add {
                if (_done) {
                    value(this);
                } else {
                    _completed += value;
                }
            }
            remove { _completed -= value; }
        }

        internal void Finish() {
            _done = true;
            _progress = 1f;
            Action<AsyncOperation> handlers = _completed;
            _completed = null;
            try {
                handlers?.Invoke(this);
            } catch (Exception e) {
                Engine.ReportException(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode {
        Single,
        Additive
    }

    internal class SceneData {
        public string name;
        public bool loaded;
    }

    public struct Scene {
        internal readonly SceneData data;

        internal Scene(SceneData data) {
            this.data = data;
        }

        public string name { get { return data?.name; } }

        public GameObject[] GetRootGameObjects() {
            return SceneManager.Roots(data).ToArray();
        }
    }

    public static class SceneManager {
        class Pending {
            public AsyncOperation op;
            public string name;
            public LoadSceneMode mode;
            public SceneData unload;   // null for a load
        }

        static readonly List<SceneData> loaded = new List<SceneData>();   // in load order
        static readonly List<Pending> pending = new List<Pending>();
        static SceneData loading;

        // The host builds a scene's objects here; objects made meanwhile belong to that scene.
        // Handlers survive Engine.Reset (they are the host's).
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetSceneAt(int index) {
            return new Scene(loaded[index]);
        }

        // Loads at once (Single first destroys every loaded scene), raising sceneLoaded.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            if (mode == LoadSceneMode.Single) {
                foreach (GameObject go in Engine.objects.ToArray()) {
                    if (!go.destroyed && !go.isAsset && (object)go.transform.parentValue == null) {
                        Object.Destroy(go);
                    }
                }
                foreach (SceneData s in loaded) {
                    s.loaded = false;
                }
                loaded.Clear();
            }
            var data = new SceneData { name = sceneName, loaded = true };
            loaded.Add(data);
            SceneData outer = loading;
            loading = data;
            try {
                sceneLoaded?.Invoke(new Scene(data), mode);
            } finally {
                loading = outer;
            }
            if (!data.loaded) {
                // The scene was replaced while it was being built (a Single load from its Awake).
                foreach (GameObject go in Roots(data)) {
                    Object.Destroy(go);
                }
            }
        }

        // Loads at the start of the next Tick once allowSceneActivation is true (progress 0.9
        // until then); a held load also holds the operations queued after it, as in Unity.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            var op = new AsyncOperation(0.9f);
            pending.Add(new Pending { op = op, name = sceneName, mode = mode });
            return op;
        }

        // Destroys the scene's objects at the start of the next Tick; null for a scene not loaded.
        public static AsyncOperation UnloadSceneAsync(string sceneName) {
            foreach (SceneData s in loaded) {
                if (s.name == sceneName && !pending.Exists(p => p.unload == s)) {
                    var op = new AsyncOperation(0f);
                    pending.Add(new Pending { op = op, unload = s });
                    return op;
                }
            }
            return null;
        }

        internal static SceneData SceneForNewObject() {
            return loading ?? (loaded.Count > 0 ? loaded[loaded.Count - 1] : null);
        }

        internal static List<GameObject> Roots(SceneData data) {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.objects) {
                if (data != null && !go.destroyed && !go.isAsset && (object)go.transform.parentValue == null && go.sceneData == data) {
                    list.Add(go);
                }
            }
            return list;
        }

        // Operations queued before this Tick complete now, in order.
        internal static void CompleteDueOperations() {
            int count = pending.Count;
            for (int i = 0; i < count && pending.Count > 0; i++) {
                Pending p = pending[0];
                if (p.unload == null && !p.op.allowSceneActivation) {
                    break;
                }
                pending.RemoveAt(0);
                if (p.unload == null) {
                    LoadScene(p.name, p.mode);
                } else if (p.unload.loaded) {
                    foreach (GameObject go in Roots(p.unload)) {
                        Object.Destroy(go);
                    }
                    p.unload.loaded = false;
                    loaded.Remove(p.unload);
                }
                p.op.Finish();
            }
        }

        internal static void Reset() {
            foreach (SceneData s in loaded) {
                s.loaded = false;
            }
            loaded.Clear();
            pending.Clear();
            loading = null;
        }
    }
}

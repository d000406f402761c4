// Stand-in for the Unity engine's Resources and TextAsset (files beside the program, and registered prefabs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public class TextAsset : Object {
        string _text;

        public TextAsset(string text) {
            _text = text;
        }

        public string text { get { return _text; } }
    }

    public static class Resources {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // Stand-in only: makes obj what Load(path) returns. A GameObject becomes an asset:
        // it leaves its scene and takes no part in frames; Instantiate makes live copies.
        public static void Register(string path, Object obj) {
            registered[path] = obj;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) {
                var stack = new Stack<Transform>();
                stack.Push(go.transform);
                while (stack.Count > 0) {
                    Transform t = stack.Pop();
                    t.gameObject.isAsset = true;
                    foreach (Transform child in t.children) {
                        stack.Push(child);
                    }
                }
            }
        }

        public static Object Load(string path) {
            return Load<Object>(path);
        }

        // A registered object, else <AppContext.BaseDirectory>/Resources/<path>.json or .txt as a
        // TextAsset; null when there is neither.
        public static T Load<T>(string path) where T : Object {
            if (registered.TryGetValue(path, out Object obj)) {
                return obj as T;
            }
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) {
                return null;
            }
            foreach (string ext in new[] { ".json", ".txt" }) {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) {
                    var asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileName(path);
                    return asset as T;
                }
            }
            return null;
        }

        // Nothing to free here.
        public static AsyncOperation UnloadUnusedAssets() {
            var op = new AsyncOperation(0f);
            op.Finish();
            return op;
        }

        internal static void Reset() {
            registered.Clear();
        }
    }
}

// Stand-in for the Unity engine's Transform (hierarchy and local/world placement, no rendering).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition = Vector3.zero;
        Vector3 _localEuler = Vector3.zero;
        Vector3 _localScale = Vector3.one;

        internal Transform() {
        }

        internal Transform root {
            get {
                Transform t = this;
                while ((object)t.parentValue != null) {
                    t = t.parentValue;
                }
                return t;
            }
        }

        /// <summary>
        /// The children are copied before the loop starts, so a loop that reparents them still
        /// visits every child. Unity's enumerator walks the live child list by index and can skip
        /// some.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p) {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays) {
            if ((object)p == parentValue) {
                return;
            }
            Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
            bool wasActive = gameObjectValue.activeInHierarchy;
            if ((object)p == null && (object)parentValue != null) {
                // A new root stays in the scene it was in.
                gameObjectValue.sceneData = root.gameObjectValue.sceneData;
            }
            SetParentRaw(p);
            if (worldPositionStays) {
                position = pos;
                eulerAngles = euler;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObjectValue.activeInHierarchy;
            if (isActive != wasActive) {
                Engine.ActivationChanged(gameObjectValue, isActive);
            }
        }

        internal void SetParentRaw(Transform p) {
            if ((object)parentValue != null) {
                parentValue.children.Remove(this);
            }
            parentValue = p;
            if ((object)p != null) {
                p.children.Add(this);
            }
        }

        public Vector3 localPosition {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale {
            get { return _localScale; }
            set { _localScale = value; }
        }

        internal Vector3 localEulerAngles {
            get { return _localEuler; }
            set { _localEuler = value; }
        }

        internal Quaternion localRotation {
            get { return Quaternion.Euler(_localEuler); }
            set { _localEuler = value.eulerAngles; }
        }

        public Vector3 position {
            get { return (object)parentValue == null ? _localPosition : parentValue.TransformPoint(_localPosition); }
            set { _localPosition = (object)parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        internal Quaternion rotation {
            get { return (object)parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = (object)parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        // Rotations about z alone (2D) are summed as given; anything else goes through Quaternion.
        public Vector3 eulerAngles {
            get {
                if ((object)parentValue == null) {
                    // Angles come back exactly as set or summed, for example -90, or 350 + 20 =
                    // 370. Unity normalises them to the range 0 to 360, giving 270 and 10.
                    return _localEuler;
                }
                Vector3 pe = parentValue.eulerAngles;
                if (pe.x == 0f && pe.y == 0f && _localEuler.x == 0f && _localEuler.y == 0f) {
                    return new Vector3(0f, 0f, pe.z + _localEuler.z);
                }
                return rotation.eulerAngles;
            }
            set {
                if ((object)parentValue == null) {
                    _localEuler = value;
                    return;
                }
                Vector3 pe = parentValue.eulerAngles;
                if (pe.x == 0f && pe.y == 0f && value.x == 0f && value.y == 0f) {
                    _localEuler = new Vector3(0f, 0f, value.z - pe.z);
                } else {
                    rotation = Quaternion.Euler(value);
                }
            }
        }

        // Like Unity's, exact only without rotation between the axes.
        internal Vector3 lossyScale {
            get { return (object)parentValue == null ? _localScale : Vector3.Scale(parentValue.lossyScale, _localScale); }
        }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 local = _localPosition + localRotation * Vector3.Scale(_localScale, p);
            return (object)parentValue == null ? local : parentValue.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 inParent = (object)parentValue == null ? p : parentValue.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        static float Div(float a, float b) {
            return b == 0f ? 0f : a / b;
        }
    }
}

// Stand-in for the Unity engine's 2D physics (overlap tests and enter/exit messages only, no bodies or forces)
// and the event system's pointer down/up for touches over 2D colliders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public class Collider2D : Behaviour {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public bool OverlapPoint(Vector2 point) {
            Shape shape = WorldShape();
            return shape != null && shape.Contains(point);
        }

        internal virtual Shape WorldShape() => null;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        // The world box around the transformed corners (rotation gives the enclosing box).
        internal override Shape WorldShape() {
            var shape = new Shape { min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue) };
            for (int sx = -1; sx <= 1; sx += 2) {
                for (int sy = -1; sy <= 1; sy += 2) {
                    Vector3 p = transform.TransformPoint(new Vector3(offset.x + sx * size.x / 2f, offset.y + sy * size.y / 2f, 0f));
                    shape.min = new Vector2(Math.Min(shape.min.x, p.x), Math.Min(shape.min.y, p.y));
                    shape.max = new Vector2(Math.Max(shape.max.x, p.x), Math.Max(shape.max.y, p.y));
                }
            }
            return shape;
        }
    }

    public class EdgeCollider2D : Collider2D {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Shape WorldShape() {
            var world = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++) {
                Vector3 p = transform.TransformPoint(new Vector3(points[i].x + offset.x, points[i].y + offset.y, 0f));
                world[i] = new Vector2(p.x, p.y);
            }
            return new Shape { points = world };
        }
    }

    public class Collision2D {
    }

    public struct Bounds {
        public Vector3 size { get; set; }
    }

    public class BoxCollider : Component {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        // World-space box around the transformed corners.
        public Bounds bounds {
            get {
                float[] lo = { float.MaxValue, float.MaxValue, float.MaxValue };
                float[] hi = { float.MinValue, float.MinValue, float.MinValue };
                for (int i = 0; i < 8; i++) {
                    var local = new Vector3(((i & 1) == 0 ? -0.5f : 0.5f) * size.x,
                        ((i & 2) == 0 ? -0.5f : 0.5f) * size.y,
                        ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
                    Vector3 p = transform.TransformPoint(local);
                    float[] c = { p.x, p.y, p.z };
                    for (int k = 0; k < 3; k++) {
                        lo[k] = Math.Min(lo[k], c[k]);
                        hi[k] = Math.Max(hi[k], c[k]);
                    }
                }
                return new Bounds { size = new Vector3(hi[0] - lo[0], hi[1] - lo[1], hi[2] - lo[2]) };
            }
        }
    }

    // A collider in world space: an axis-aligned box, or a polyline (points != null) with a small radius.
    internal sealed class Shape {
        const float EdgeRadius = 0.01f;

        public Vector2 min, max;
        public Vector2[] points;

        public bool Contains(Vector2 p) {
            if (points == null) {
                return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
            }
            for (int i = 0; i + 1 < points.Length; i++) {
                if (Distance(p, points[i], points[i + 1]) <= EdgeRadius) {
                    return true;
                }
            }
            return false;
        }

        // Box with box, box with edge; two edges never touch (as in Box2D).
        public bool Overlaps(Shape other) {
            if (points == null && other.points == null) {
                return min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y;
            }
            if (points != null && other.points != null) {
                return false;
            }
            Shape box = points == null ? this : other;
            Vector2[] line = points == null ? other.points : points;
            var lo = new Vector2(box.min.x - EdgeRadius, box.min.y - EdgeRadius);
            var hi = new Vector2(box.max.x + EdgeRadius, box.max.y + EdgeRadius);
            for (int i = 0; i + 1 < line.Length; i++) {
                if (SegmentHitsBox(line[i], line[i + 1], lo, hi)) {
                    return true;
                }
            }
            return false;
        }

        static float Distance(Vector2 p, Vector2 a, Vector2 b) {
            float dx = b.x - a.x, dy = b.y - a.y;
            float lengthSquared = dx * dx + dy * dy;
            float t = lengthSquared == 0f ? 0f : Math.Clamp(((p.x - a.x) * dx + (p.y - a.y) * dy) / lengthSquared, 0f, 1f);
            float ex = a.x + t * dx - p.x, ey = a.y + t * dy - p.y;
            return (float)Math.Sqrt(ex * ex + ey * ey);
        }

        // Liang-Barsky clipping of the segment against the box.
        static bool SegmentHitsBox(Vector2 a, Vector2 b, Vector2 lo, Vector2 hi) {
            float t0 = 0f, t1 = 1f;
            float dx = b.x - a.x, dy = b.y - a.y;
            return Clip(-dx, a.x - lo.x, ref t0, ref t1) && Clip(dx, hi.x - a.x, ref t0, ref t1)
                && Clip(-dy, a.y - lo.y, ref t0, ref t1) && Clip(dy, hi.y - a.y, ref t0, ref t1);
        }

        static bool Clip(float denominator, float numerator, ref float t0, ref float t1) {
            if (denominator == 0f) {
                return numerator >= 0f;
            }
            float t = numerator / denominator;
            if (denominator < 0f) {
                if (t > t1) {
                    return false;
                }
                t0 = Math.Max(t0, t);
            } else {
                if (t < t0) {
                    return false;
                }
                t1 = Math.Min(t1, t);
            }
            return true;
        }
    }

    public static class Physics2D {
        sealed class Contact {
            public Collider2D a, b;
            public bool trigger;

            public bool Same(Contact other) {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
                    || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }
        }

        static List<Contact> contacts = new List<Contact>();
        static readonly Dictionary<int, List<GameObject>> pressed = new Dictionary<int, List<GameObject>>();

        static Physics2D() {
            Engine.resetting += () => {
                contacts.Clear();
                pressed.Clear();
            };
        }

        // The collider with the lowest z at the point, or null.
        public static Collider2D OverlapPoint(Vector2 point) {
            return OverlapPointAll(point).FirstOrDefault();
        }

        // Colliders at the point, lowest z first.
        public static Collider2D[] OverlapPointAll(Vector2 point) {
            return Colliders().Where(c => c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).ToArray();
        }

        static List<Collider2D> Colliders() {
            return Engine.FindAll<Collider2D>().Where(c => c.enabled).ToList();
        }

        // Called by the engine each frame after Input.BeginFrame.
        internal static void Step() {
            List<Collider2D> colliders = Colliders();
            List<Shape> shapes = colliders.Select(c => c.WorldShape()).ToList();
            var now = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity reports contacts only when at least one side has a Rigidbody2D; here
                    // any two enabled colliders on different objects that overlap report a
                    // contact.
                    if (ReferenceEquals(a.gameObject, b.gameObject) || shapes[i] == null || shapes[j] == null
                        || !shapes[i].Overlaps(shapes[j])) {
                        continue;
                    }
                    var contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    now.Add(contacts.FirstOrDefault(c => c.Same(contact)) ?? contact);
                }
            }
            List<Contact> ended = contacts.Where(c => !now.Any(c.Same)).ToList();
            List<Contact> began = now.Where(c => !contacts.Any(c.Same)).ToList();
            contacts = now;

            // Only enter and exit messages are sent here. Unity also sends OnCollisionStay2D and
            // OnTriggerStay2D on each step while a contact lasts.
            foreach (Contact c in ended) {
                Send(c.a, c.b, c.trigger, false);
                Send(c.b, c.a, c.trigger, false);
            }
            foreach (Contact c in began) {
                Send(c.a, c.b, c.trigger, true);
                Send(c.b, c.a, c.trigger, true);
            }
            Pointers();
        }

        static bool Live(GameObject go) {
            return go != null && go.activeInHierarchy;
        }

        static void Send(Collider2D self, Collider2D other, bool trigger, bool enter) {
            if (self == null || !Live(self.gameObject)) {
                return;
            }
            if (trigger) {
                Engine.Send(self.gameObject, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
            } else {
                // The Collision2D passed here carries no data, while Unity's names the other
                // collider, its rigidbody and the contact points.
                Engine.Send(self.gameObject, enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D());
            }
        }

        // What the event system with a physics raycaster does: a touch that begins over colliders
        // reaches IPointerDownHandler on the object of the first hit (the one in front, lowest z);
        // its end reaches IPointerUpHandler on the same object.
        static void Pointers() {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch touch = Input.GetTouch(i);
                // This event data is left empty, while Unity's event system fills in the pointer
                // position, the pointer id and the pressed object.
                var data = new PointerEventData();
                if (touch.phase == TouchPhase.Began) {
                    Camera camera = Camera.main;
                    if (camera == null) {
                        continue;
                    }
                    Vector3 world = camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
                    var objects = new List<GameObject>();
                    Collider2D hit = OverlapPoint(new Vector2(world.x, world.y));
                    if (hit != null) {
                        objects.Add(hit.gameObject);
                    }
                    pressed[touch.fingerId] = objects;
                    foreach (GameObject go in objects) {
                        foreach (IPointerDownHandler handler in Handlers<IPointerDownHandler>(go)) {
                            Call(() => handler.OnPointerDown(data));
                        }
                    }
                } else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    && pressed.TryGetValue(touch.fingerId, out List<GameObject> objects)) {
                    pressed.Remove(touch.fingerId);
                    foreach (GameObject go in objects) {
                        foreach (IPointerUpHandler handler in Handlers<IPointerUpHandler>(go)) {
                            Call(() => handler.OnPointerUp(data));
                        }
                    }
                }
            }
        }

        // Enabled behaviours of that object (not its children) implementing T.
        static List<T> Handlers<T>(GameObject go) where T : class {
            // The event system passes a pointer event up to the nearest parent that has a handler;
            // here only the hit object's own behaviours are asked.
            if (!Live(go)) {
                return new List<T>();
            }
            return go.GetComponentsInChildren<MonoBehaviour>()
                .Where(c => ReferenceEquals(c.gameObject, go) && c.enabled)
                .OfType<T>().ToList();
        }

        static void Call(Action action) {
            try {
                action();
            } catch (Exception e) {
                Engine.ReportException(e);
            }
        }
    }
}

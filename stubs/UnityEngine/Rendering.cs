// Stand-in for the Unity engine's renderers, meshes, particle systems and gizmos (data only, nothing drawn).
namespace UnityEngine {
    public class Renderer : Component {
    }

    public class SpriteRenderer : Renderer {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer {
    }

    public class MeshFilter : Component {
        public Mesh mesh { get; set; }
    }

    public class Mesh : Object {
        /// <summary>
        /// These arrays are returned as stored, so changing an element changes the mesh; Unity's
        /// getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];

        public int vertexCount => vertices.Length;

        public void RecalculateBounds() { }

        public void RecalculateNormals() { }
    }

    public class ParticleSystem : Component {
        MinMaxCurve startSpeed = 5f;
        MinMaxCurve rateOverTime = 10f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// Play and Stop do nothing here, while Unity's start and stop emitting particles.
        /// </summary>
        public void Play() {
        }

        public void Stop() {
        }

        public struct MinMaxCurve {
            public float constant { get; set; }

            public MinMaxCurve(float constant) {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // The modules hold their particle system, so setting a property on a copy changes it.
        public struct MainModule {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) {
                this.system = system;
            }

            public MinMaxCurve startSpeed {
                get => system.startSpeed;
                set => system.startSpeed = value;
            }
        }

        public struct EmissionModule {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) {
                this.system = system;
            }

            public MinMaxCurve rateOverTime {
                get => system.rateOverTime;
                set => system.rateOverTime = value;
            }
        }
    }

    public static class Gizmos {
        // Editor only: does nothing.
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}

// Stand-in for the Unity engine's rendering and effects (UnityEngine.Shader, Material, Renderer,
// MeshRenderer, LineRenderer, ParticleSystem): they keep what is set on them; nothing is drawn.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        private Material _material;
        private Renderer _materialOwner;

        /// <summary>The first read gives this renderer its own copy of the material, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (_materialOwner != this)
                {
                    _material = _material == null ? new Material((Shader)null) : new Material(_material);
                    _materialOwner = this;
                }
                return _material;
            }
            set { _material = value; _materialOwner = this; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public Color startColor, endColor;
        public float startWidth, endWidth;

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        private bool emissionEnabled = true;
        private MinMaxCurve startSpeed = new MinMaxCurve { constant = 5f };

        public bool isPlaying { get; private set; }
        public bool isEmitting => isPlaying && emissionEnabled;

        /// <summary>A struct that forwards to its system, so a stored copy still switches emission.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startSpeed => system.startSpeed;
        }

        public struct MinMaxCurve
        {
            public float constant;
        }

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };

        /// <summary>Restarts the system and leaves it paused.</summary>
        public void Simulate(float t) => isPlaying = false;

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}

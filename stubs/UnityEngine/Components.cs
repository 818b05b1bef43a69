// Stand-in for the engine's built-in components and assets (UnityEngine): camera, renderers,
// sprites, materials, particle systems and audio sources hold the values that src/ reads and
// writes; nothing is drawn, emitted or played. Not the engine itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectRatio;

        /// <summary>
        /// The first camera on an active object.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5;

        public float fieldOfView { get; set; } = 60;

        public float farClipPlane { get; set; } = 1000;

        /// <summary>
        /// The screen's width over its height until a value is set.
        /// </summary>
        public float aspect
        {
            get => aspectRatio ?? (float)Screen.width / Screen.height;
            set => aspectRatio = value;
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : new Color(1, 1, 1, 1);

        public Color color => GetColor("_Color");
    }

    public class ParticleSystem : Component
    {
        MinMaxCurve rate = new MinMaxCurve(10);

        public float startSize { get; set; } = 1;

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// A handle that reads and writes through to its system.
        /// </summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rate
            {
                get => system.rate;
                set => system.rate = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
    }
}

// Stand-in for the engine's services (UnityEngine): time, device input, screen, app settings,
// resources, random numbers, logging, the inspector attributes and the bridge to Android's Java
// side. The host sets the device and app values; not the engine itself.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static Vector3 acceleration { get; set; }
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        public Vector3 gravity { get; set; }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program, where the build copies src/Resources.
    /// </summary>
    public static class Resources
    {
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// The path has no extension; null where no file of that name is.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string directory = Path.GetDirectoryName(Path.Combine(folder, path)), name = Path.GetFileName(path);
            return Directory.Exists(directory) && Directory.EnumerateFiles(directory, name + ".*").Any() ? new T { name = name } : null;
        }

        /// <summary>
        /// Loaded assets hold no memory here, so there is nothing to free.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static float value => (float)random.NextDouble();

        /// <summary>
        /// Excludes max; gives min when max isn't above it.
        /// </summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        public static float Range(float min, float max) => min + value * (max - min);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), angle = Range(0, 2 * Mathf.PI), r = Mathf.Sqrt(1 - z * z);
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);

        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    /// <summary>
    /// The Java side is Android's and isn't here: each static call goes to JavaSide, the Java-side
    /// stand-in that the host sets.
    /// </summary>
    public class AndroidJavaObject
    {
        public static Action<string, string, object[]> JavaSide;

        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) => JavaSide?.Invoke(className, methodName, args);
    }
}

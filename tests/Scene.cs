using System;
using System.IO;
using PelsaLio.Common;
using PelsaLio.ULWP.Camera;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, as the player's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives scenes as the player and the Java side do, through the stand-ins.
/// </summary>
static class Scene
{
    /// <summary>
    /// The old scene goes, then the new one is built and awakened; nothing has started yet.
    /// </summary>
    public static void Load(Action build)
    {
        EnginePlayer.Scenes.Clear();
        EnginePlayer.Scenes.Add(build);
        SceneManager.LoadSceneAsync(0);
        EnginePlayer.Frame(0);
        CameraState.Clear();
    }

    public static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
            EnginePlayer.Frame(deltaTime);
    }

    public static T Add<T>(string name = "object") where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static GameObject Object(string name, Vector3 position)
    {
        var obj = new GameObject(name);
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// What the Java side sends when a setting changes, to the scene's EventsProxy.
    /// </summary>
    public static void Setting(string key, string value) => UnityEngine.Object.FindObjectOfType<EventsProxy>()
        .Receive($"ulwp.settings;onSettingChange;PARAMETERS;key&{key}&value&{value}&");

    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// The camera's hub keeps its state in statics, which outlive a scene: each test starts anew.
    /// </summary>
    class CameraState : CameraController
    {
        public static void Clear()
        {
            behaviours.Clear();
            scroller = null;
            _camera = null;
            scrolling = new Vector3(0.5f, 0.5f, 0.5f);
            scrollingSensitivityNormalized = automaticMovementSpeedRatioNormalized = 0.5f;
        }
    }
}

// The host's part, through the stand-ins in stubs/: the engine player (scenes and frames at 30 a
// second), the Java side of the wallpaper service (prints what the scene sends it, and hands it
// each line of standard input as a message) and the device (screen, tilt, touches, and the
// launcher's home-screen offset). Lines that are empty or start with "#" are skipped.
using System;
using System.Collections.Generic;
using System.Linq;
using IxdaRen.uLiveWallpaper;
using PelsaLio.ULWP;
using PelsaLio.ULWP.TouchController;
using UnityEngine;
using UnityEngine.SceneManagement;

const float FrameTime = 1f / 30;

// The device: a portrait phone with no gyroscope, tilted toward the user, on the middle home screen.
Screen.width = 1080;
Screen.height = 1920;
Screen.dpi = 420;
SystemInfo.supportsGyroscope = false;
Input.acceleration = Input.gyro.gravity = new Vector3(0.3f, -0.8f, -0.5f);
LiveWallpaper.WallpaperOffset.Offset = new Vector2(0.5f, 0.5f);

// The Java side.
AndroidJavaObject.JavaSide = (className, method, args) => Console.WriteLine($"java <- {className}.{method}({string.Join(", ", args)})");

// A finger on the screen reaches the engine as touches and the launcher as a swipe of its pages.
Touch[] touches = null;
float lastX = 0;
MotionEvents.OnMotionEvent += motionEvent =>
{
    Console.WriteLine($"motion event: action {motionEvent.Action}, {motionEvent.PointerCount} pointer(s), the first at ({motionEvent.X}, {motionEvent.Y})");
    var phase = motionEvent.Action == MotionEvents.MotionEvent.ACTION_DOWN ? TouchPhase.Began
        : motionEvent.Action == MotionEvents.MotionEvent.ACTION_MOVE ? TouchPhase.Moved : TouchPhase.Ended;
    touches = Enumerable.Range(0, motionEvent.PointerCount)
        .Select(i => new Touch { phase = phase, position = new Vector2(motionEvent.getX(i), Screen.height - motionEvent.getY(i)) }).ToArray();
    if (phase == TouchPhase.Moved)
    {
        // Five home screens: a swipe across the whole screen turns one page, a quarter of the offset.
        var offset = LiveWallpaper.WallpaperOffset.Offset;
        offset.x = Mathf.Clamp01(offset.x - (motionEvent.X - lastX) / Screen.width / 4);
        LiveWallpaper.WallpaperOffset.Offset = offset;
    }
    lastX = motionEvent.X;
};
TouchDetector.OnTouchStart += touch => Console.WriteLine($"touch event: start at {touch.position}");
TouchDetector.OnTouchContinues += touch => Console.WriteLine($"touch event: continues at {touch.position}");
TouchDetector.OnTouchFinish += touch => Console.WriteLine($"touch event: finish at {touch.position}");
TouchDetector.RegisterListener(new TouchPrinter());

WallpaperScene scene = null;
EnginePlayer.Scenes.Add(() => new GameObject("Bootstrap").AddComponent<MainULWPSceneLoader>().Set("NextSceneIndex", 1));
EnginePlayer.Scenes.Add(() => scene = new WallpaperScene());
var shown = new Dictionary<string, string>();

void Frames(int count)
{
    for (int i = 0; i < count; i++)
    {
        if (touches != null)
            Input.touches = touches;
        touches = null;
        EnginePlayer.Frame(FrameTime);
        Input.touches = new Touch[0];
        scene?.CountSpawned();
    }
}

// Prints what changed since the last report; the camera and the leaves each time.
void Report(string title)
{
    Console.WriteLine(title);
    foreach (var (label, value) in scene.Report().ToList())
    {
        if (!shown.TryGetValue(label, out var before) || before != value || label == "camera" || label == "leaves")
            Console.WriteLine($"  {label}: {value}");
        shown[label] = value;
    }
}

SceneManager.LoadSceneAsync(0);
Frames(3);
Console.WriteLine($"the wallpaper scene is loaded; the main camera's frustum is {CameraUtilities.GetFrustum(Camera.main)}");
LiveWallpaper.RaiseDesiredSizeChanged(2 * Screen.width, Screen.height);
Frames(30);
Report("after a second:");
scene.Content.sizeDelta = new Vector2(900, 2000);
Frames(1);
Report("the content grew taller than its view:");
scene.Content.sizeDelta = new Vector2(900, 1000);
Frames(1);
Report("the content shrank:");
(Screen.width, Screen.height) = (Screen.height, Screen.width);
Frames(30);
Report("the phone turned to landscape:");
(Screen.width, Screen.height) = (Screen.height, Screen.width);
Frames(30);
Report("and back to portrait:");

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith("#"))
        continue;
    Console.WriteLine();
    Console.WriteLine("java -> " + line);
    scene.Proxy.SendMessage("Receive", line);
    Frames(30);
    Report("a second later:");
}

Console.WriteLine();
Console.WriteLine("the input ended; a scene script turns to the Parallax3DScroller, which no setting names");
scene.Orbit();
Frames(30);
Report("a second later:");

sealed class TouchPrinter : ITouchListener
{
    public void OnTouchStart(Touch touch) => Console.WriteLine($"touch listener: start at {touch.position}");
    public void OnTouchContinues(Touch touch) => Console.WriteLine($"touch listener: continues at {touch.position}");
    public void OnTouchFinish(Touch touch) => Console.WriteLine($"touch listener: finish at {touch.position}");
}

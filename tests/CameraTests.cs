/*
 * Exercises the camera rig, which works on one normalized scrolling vector. Behaviours fill
 * CameraController.Scrolling from touch, launcher offset, gyroscope, accelerometer or a timer; the
 * controller keeps it in 0..1, and the current scroller turns it into a camera or layer pose. Each
 * test loads a scene through Load, sets inputs through the static Screen, SystemInfo, Input and
 * LiveWallpaper values or Scene.Setting, then steps frames of 0.1 s unless told otherwise. Poses
 * are checked by Near within 2e-3, scalars to a few decimals.
 */
using System;
using System.Linq;
using IxdaRen.uLiveWallpaper;
using PelsaLio.Common;
using PelsaLio.ULWP;
using PelsaLio.ULWP.Camera;
using PelsaLio.ULWP.Settings;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CameraTests
{
    static Camera camera;

    /// <summary>
    /// xUnit makes a new instance for each test, so this constructor resets those statics every
    /// time: a 1080 by 1920 portrait screen at 400 dpi, no gyroscope and a centred launcher offset.
    /// </summary>
    public CameraTests()
    {
        (Screen.width, Screen.height, Screen.dpi) = (1080, 1920, 400);
        SystemInfo.supportsGyroscope = false;
        LiveWallpaper.WallpaperOffset.Offset = new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// An orthographic camera at (0, 0, -10), the bridges, and a CameraController whose default
    /// scroller pans the camera 10 units across the scrolling range; then add, then Start.
    /// </summary>
    static void Load(Action<GameObject> add)
    {
        Scene.Load(() =>
        {
            camera = Scene.Add<Camera>("camera");
            camera.transform.position = new Vector3(0, 0, -10);
            camera.orthographic = true;
            camera.orthographicSize = 10;
            var rig = new GameObject("rig");
            rig.AddComponent<EventsProxy>();
            rig.AddComponent<Settings>();
            rig.AddComponent<MotionEvents>();
            // With SIZE, no bounds and a 10 by 10 size, each scrolling axis from 0 to 1 moves the
            // camera from −5 to 5 about its start. Scrolling 1 puts x at 5.
            rig.AddComponent<CameraController>().Set("defaultScroller", rig.AddComponent<OrtographicScroller>()
                .Set("scrollingArea", OrtographicScroller.EScrollingArea.SIZE).Set("useBounds", false).Set("scrollSize", new Vector2(10, 10)));
            add(rig);
        });
        Scene.Frames(1);
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 2e-3, $"expected {expected}, got {actual}");

    static void ScrollTo(float x, float y)
    {
        // Sets scrolling directly, always with z 0.5, and runs one frame so that the scroller
        // applies it.
        CameraController.Scrolling = new Vector3(x, y, 0.5f);
        Scene.Frames(1);
    }

    /// <summary>
    /// Sends an onTouchEvent PARAMETERS message as the Java side would: one pointer, device 0, the
    /// given action and x, and y 0.
    /// </summary>
    static void Touch(int action, float x) =>
        Object.FindObjectOfType<EventsProxy>().Receive($"WallpaperOnTouchEvent;onTouchEvent;PARAMETERS;PointerCount&1&DeviceId&0&Action&{action}&X.0&{x}&Y.0&0&");

    static string[] Behaviours() => CameraController.Behaviours.Select(b => b.GetType().Name).ToArray();

    [Fact]
    public void TheControllerClampsScrollingAndHandsItToTheScroller()
    {
        Load(rig => { });

        ScrollTo(1.5f, -1);

        // Clamped to 0..1, so 1.5 becomes 1 and −1 becomes 0. The camera lands at (1 − 0.5) × 10 =
        // 5 and (0 − 0.5) × 10 = −5.
        Near(new Vector3(1, 0, 0.5f), CameraController.Scrolling);
        Near(new Vector3(5, -5, -10), camera.transform.position);
    }

    class SizeRecorder : CameraControllerBehaviourBase
    {
        public (int, int) Size;
        public override void OnDesiredSizeChanged(int desiredWidth, int desiredHeight) => Size = (desiredWidth, desiredHeight);
    }

    [Fact]
    public void DesiredSizeChangedReachesTheBehavioursAndTheScroller()
    {
        OrtographicScroller bounded = null;
        SizeRecorder recorder = null;
        Load(rig =>
        {
            recorder = rig.AddComponent<SizeRecorder>();
            bounded = rig.AddComponent<OrtographicScroller>()
                .Set("leftBottomCorner", Scene.Object("lb", new Vector3(-20, -15, 0)).transform).Set("rightTopCorner", Scene.Object("rt", new Vector3(20, 15, 0)).transform);
        });
        CameraController.Scroller = bounded;
        Screen.width = 1920;

        LiveWallpaper.RaiseDesiredSizeChanged(2160, 1920);
        // The 40-wide corner area less the visible 20 leaves the centre's x from −10 to 10.
        // Scrolling x 0 therefore gives −10, and y 0.5 gives the middle.
        ScrollTo(0, 0.5f);

        // The bounds were built anew for a square screen, whose visible area is 20 wide.
        Assert.Equal((2160, 1920), recorder.Size);
        Near(new Vector3(-10, 0, -10), camera.transform.position);
    }

    [Fact]
    public void ResetAllPutsTheCameraBackAtItsStartPose()
    {
        Load(rig => { });
        ScrollTo(1, 1);
        camera.transform.Rotate(new Vector3(0, 30, 0));

        CameraController.ResetAll();

        Near(new Vector3(0, 0, -10), camera.transform.position);
        Near(Vector3.zero, camera.transform.eulerAngles);
        Near(new Vector3(0.5f, 0.5f, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void ScrollingFollowsASwipeWithMomentumThatDecays()
    {
        Load(rig => rig.AddComponent<Scrolling>());

        Touch(MotionEvents.MotionEvent.ACTION_DOWN, 900);
        Touch(MotionEvents.MotionEvent.ACTION_MOVE, 500);
        Scene.Frames(1);
        // A swipe to the left raises scrolling x.
        float first = CameraController.Scrolling.x;
        Scene.Frames(30);

        // 400 pixels at 400 dpi: half the momentum goes each frame of 0.1 s, 0.025 of it the first.
        Assert.Equal(0.525f, first, 3);
        Assert.Equal(0.55f, CameraController.Scrolling.x, 3);
        // A device that doesn't know its dpi reports 0, which counts as 160.
        Screen.dpi = 0;
        Touch(MotionEvents.MotionEvent.ACTION_MOVE, 100);
        Scene.Frames(30);
        // At 160 dpi the 400-pixel move is 2.5 inches, so x rises by a further 0.05 × 2.5 = 0.125.
        Assert.Equal(0.55f + 0.05f * 400 / 160, CameraController.Scrolling.x, 3);
    }

    [Fact]
    public void SensitivityFollowsItsCurveAndScalesTheSwipe()
    {
        Load(rig => { rig.AddComponent<ScrollingSensitivitySetting>(); rig.AddComponent<Scrolling>(); });

        Scene.Setting("Camera.ScrollingSensitivity", "25");
        float low = CameraController.ScrollingSensitivity;
        Scene.Setting("Camera.ScrollingSensitivity", "150");
        float clamped = CameraController.ScrollingSensitivity;
        Scene.Setting("Camera.ScrollingSensitivity", "75");
        Touch(MotionEvents.MotionEvent.ACTION_DOWN, 900);
        Touch(MotionEvents.MotionEvent.ACTION_MOVE, 500);
        Scene.Frames(30);

        // Samples of the curve: 25 gives 0.5, 75 gives 2.25, and 150 is held at 4. The one-inch
        // swipe then moves x by 0.05 × 2.25.
        Assert.Equal((0.5f, 4f), (low, clamped));
        Assert.Equal(0.5f + 0.05f * 2.25f, CameraController.Scrolling.x, 4);
    }

    [Fact]
    public void OffsetFollowsTheLauncherOffset()
    {
        Load(rig => rig.AddComponent<Offset>());

        LiveWallpaper.WallpaperOffset.Offset = new Vector2(0.8f, 0.1f);
        Scene.Frames(30);

        // Scrolling x follows the launcher offset. The offset's y of 0.1 is ignored, and scrolling
        // y stays at 0.5.
        Near(new Vector3(0.8f, 0.5f, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void OffsetMomentumKeepsScrollingAfterTheOffsetMovesAndDecays()
    {
        Load(rig => { rig.AddComponent<ScrollingSensitivitySetting>(); rig.AddComponent<OffsetMomentum>(); });

        Scene.Setting("Camera.ScrollingSensitivity", "75");
        LiveWallpaper.WallpaperOffset.Offset = new Vector2(0.7f, 0.5f);
        Scene.Frames(60, 1f / 30);

        // The change times the sensitivity, 2.25; each frame keeps two thirds and moves by a thirtieth.
        Near(new Vector3(0.5f + 0.2f * 2.25f * 2 / 30, 0.5f, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void GyroFollowsGravityThroughItsCurve()
    {
        SystemInfo.supportsGyroscope = true;
        Input.gyro.gravity = new Vector3(0.6f, -0.8f, 0);
        Load(rig => rig.AddComponent<Gyro>());

        Scene.Frames(1);

        // Gyro switched the gyroscope on. Each axis reads 0.5 ± gravity^0.6 / 2, keeping gravity's
        // sign: x ≈ 0.5 + 0.736 / 2 ≈ 0.868 and y ≈ 0.5 − 0.875 / 2 ≈ 0.063.
        Assert.True(Input.gyro.enabled);
        Near(new Vector3(0.5f + MathF.Pow(0.6f, 0.6f) / 2, 0.5f - MathF.Pow(0.8f, 0.6f) / 2, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void GyroHandsOverToTheAccelerometerWithoutAGyroscope()
    {
        Load(rig => { rig.AddComponent<Gyro>(); rig.AddComponent<Accelerometer>().Set("autoRegister", false); });

        // With no gyroscope, Gyro leaves the list and the Accelerometer is registered, even though
        // it was added with autoRegister false.
        Assert.Equal(new[] { "Accelerometer" }, Behaviours());
    }

    [Fact]
    public void AccelerometerFollowsTheTilt()
    {
        Input.acceleration = new Vector3(0.6f, -0.8f, 0);
        Load(rig => rig.AddComponent<Accelerometer>());

        Scene.Frames(30);

        Near(new Vector3(0.8f, 0.35f, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void AutomaticMovementDriftsAtTheSpeedRatioItsSettingGives()
    {
        Load(rig =>
        {
            rig.AddComponent<AutomaticMovementSpeedRationSetting>();
            rig.AddComponent<AutomaticMovement>().Set("speed", new Vector2(0.1f, 0));
        });

        float before = CameraController.Scrolling.x;
        Scene.Setting("Camera.AutomaticMovement.SpeedRatio", "100");
        Scene.Frames(1);

        // The ratio for 100 is 4, so one frame of 0.1 s adds 0.1 × 0.1 × 4 = 0.04. z is left at
        // 0.5.
        Assert.Equal(before + 0.1f * 0.1f * 4, CameraController.Scrolling.x, 4);
        Assert.Equal(0.5f, CameraController.Scrolling.z);
    }

    [Fact]
    public void AutomaticMovementBouncesAtTheEdgesWhenItsSettingSaysSo()
    {
        AutomaticMovement movement = null;
        Load(rig =>
        {
            rig.AddComponent<AutomaticMovementChangeDirectionSetting>();
            movement = rig.AddComponent<AutomaticMovement>().Set("speed", new Vector2(1, 0));
        });

        Scene.Setting("Camera.AutomaticMovement.ChangeDirection", "true");
        var xs = Enumerable.Range(0, 7).Select(i => { Scene.Frames(1, 0.3f); return CameraController.Scrolling.x; }).ToArray();

        Assert.True(movement.ChangeDirection);
        // Load's first frame of 0.1 s moved it to 0.6.
        Assert.Equal(new[] { 0.9f, 1, 0.7f, 0.4f, 0.1f, 0, 0.3f }, xs.Select(x => MathF.Round(x, 3)));
    }

    [Fact]
    public void LimitsClampTheChosenAxesToTheirRange()
    {
        Load(rig => rig.AddComponent<Limits>().Set("limitX", true).Set("xMin", 0.2f).Set("xMax", 0.4f));

        ScrollTo(0.9f, 0.9f);

        // Only x is clamped, to 0.2..0.4. limitY stays off, so y keeps 0.9.
        Near(new Vector3(0.4f, 0.9f, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void LoopWrapsPastOneEdgeToTheOther()
    {
        Load(rig => rig.AddComponent<Loop>());

        ScrollTo(1.2f, -0.3f);

        // Both axes wrap by 1: 1.2 becomes 0.2 and −0.3 becomes 0.7.
        Near(new Vector3(0.2f, 0.7f, 0.5f), CameraController.Scrolling);
    }

    [Fact]
    public void OrthographicCameraParametersApplyPortraitThenLandscapeWhenTheWidthChanges()
    {
        Load(rig => rig.AddComponent<OrthographicCameraParameters>()
            .Set("portraitStartPosition", Scene.Object("portrait", new Vector3(0, 1, -10)).transform)
            .Set("landscapeStartPosition", Scene.Object("landscape", new Vector3(0, 2, -10)).transform));
        var portrait = (camera.orthographicSize, camera.transform.position.y);

        (Screen.width, Screen.height) = (1920, 1080);
        Scene.Frames(1);

        Assert.Equal((10f, 1f), portrait);
        // At load, portrait gives size 10 and the portrait start's y of 1. After one frame at the
        // landscape width, the camera has size 5 and y 2.
        Assert.Equal((5f, 2f), (camera.orthographicSize, camera.transform.position.y));
    }

    [Fact]
    public void CameraBehaviourSettingSwitchesItsBehaviourOnAndOff()
    {
        Load(rig => rig.AddComponent<CameraBehaviourSetting>().Set("SettingKey", "Camera.Auto")
            .Set("behaviour", rig.AddComponent<AutomaticMovement>().Set("autoRegister", false)));

        Scene.Setting("Camera.Auto", "true");
        var on = Behaviours();
        Scene.Setting("Camera.Auto", "false");

        Assert.Equal(new[] { "AutomaticMovement" }, on);
        Assert.Empty(Behaviours());
    }

    static void LoadScrollTypes() => Load(rig =>
    {
        rig.AddComponent<ScrollTypeSetting>();
        rig.AddComponent<Scrolling>();
        rig.AddComponent<Offset>();
        rig.AddComponent<Loop>();
    });

    [Fact]
    public void ScrollTypeSettingLeavesOnlyTheChosenInputBehaviour()
    {
        LoadScrollTypes();

        Scene.Setting("Camera.ScrollingType", "Offset");
        var offset = Behaviours();
        Scene.Setting("Camera.ScrollingType", "Disabled");

        // Loop, registered at start, stays in the list. Choosing Offset registers Offset alone and
        // drops Scrolling, and Disabled drops every input behaviour.
        Assert.Equal(new[] { "Loop", "Offset" }, offset);
        Assert.Equal(new[] { "Loop" }, Behaviours());
    }

    [Fact]
    public void AnUnknownScrollTypeIsLoggedAfterEveryInputBehaviourWasRemoved()
    {
        LoadScrollTypes();

        var log = Scene.Log(() => Scene.Setting("Camera.ScrollingType", "Joystick"));

        Assert.Contains("KeyNotFoundException", log);
        // The input behaviours are removed before the unknown name is looked up. The failed lookup
        // is then logged, leaving only Loop.
        Assert.Equal(new[] { "Loop" }, Behaviours());
    }

    [Fact]
    public void ScrollerTypeSettingSwitchesScrollerAndProjectionAndKeepsTheCurrentOne()
    {
        Load(rig => { rig.AddComponent<ScrollerTypeSetting>(); rig.AddComponent<Simple3DScroller>(); });

        Scene.Setting("Camera.ScrollerType", "3D.Simple");
        var chosen = (CameraController.Scroller.GetType().Name, camera.orthographic);
        camera.transform.position = new Vector3(1, 2, 3);
        Scene.Setting("Camera.ScrollerType", "3D.Simple");

        Assert.Equal(("Simple3DScroller", false), chosen);
        // Choosing the scroller that is already current does not put the camera back to a start
        // pose.
        Near(new Vector3(1, 2, 3), camera.transform.position);
    }

    [Fact]
    public void OrtographicScrollerSpansItsCornersLessTheVisibleAreaOrItsSizeWithinThem()
    {
        OrtographicScroller scroller = null;
        Load(rig => scroller = rig.AddComponent<OrtographicScroller>()
            .Set("leftBottomCorner", Scene.Object("lb", new Vector3(-20, -15, 0)).transform).Set("rightTopCorner", Scene.Object("rt", new Vector3(20, 15, 0)).transform));
        CameraController.Scroller = scroller;

        // The visible area is 11.25 by 20, so the camera's centre spans 28.75 by 10.
        ScrollTo(0, 1);
        var bounds = camera.transform.position;
        scroller.Set("scrollingArea", OrtographicScroller.EScrollingArea.SIZE).Set("scrollSize", new Vector2(4, 40));
        ScrollTo(0.75f, 0);

        // At the corners, x = −20 + 11.25 / 2 = −14.375 and y = 15 − 20 / 2 = 5. SIZE then asks
        // for 4 by 40. x at 0.75 moves (0.75 − 0.5) × 4 = 1, while in y the 40 is held to the 10
        // the corners allow, so y 0 lands at −5.
        Near(new Vector3(-14.375f, 5, -10), bounds);
        Near(new Vector3(1, -5, -10), camera.transform.position);
    }

    [Fact]
    public void Simple3DScrollerTurnsAndMovesFromTheStartPose()
    {
        Simple3DScroller scroller = null;
        Load(rig => scroller = rig.AddComponent<Simple3DScroller>().Set("maxPosition", new Vector2(4, 2)).Set("maxRotation", new Vector2(20, 10)));
        CameraController.Scroller = scroller;

        ScrollTo(1, 0.5f);

        Near(new Vector3(4, 1, -10), camera.transform.position);
        // Position reaches the x maximum, 4, and half the y maximum, 1. The camera turns 20
        // degrees about y and half of 10 about x, which reads back as 355, that is −5.
        Near(new Vector3(355, 20, 0), camera.transform.eulerAngles);
    }

    [Fact]
    public void TurnAroundPoint3DScrollerOrbitsItsPointAndLooksAtItsTarget()
    {
        TurnAroundPoint3DScroller scroller = null;
        Load(rig =>
        {
            var center = Scene.Object("center", Vector3.zero).transform;
            scroller = rig.AddComponent<TurnAroundPoint3DScroller>().Set("lookAt", center).Set("turnAround", center);
        });
        CameraController.Scroller = scroller;

        ScrollTo(0.25f, 0.5f);

        Near(new Vector3(-10, 0, 0), camera.transform.position);
        // The camera starts 10 units from the centre along −z. Moving x 0.25 from the middle turns
        // it 90 degrees to (−10, 0, 0), still facing the centre.
        Near(new Vector3(0, 90, 0), camera.transform.eulerAngles);
    }

    [Fact]
    public void Parallax2DScrollerMovesEachLayerByItsScale()
    {
        Transform near = null, far = null;
        Load(rig =>
        {
            near = Scene.Object("near", new Vector3(0, 0, 1)).transform;
            far = Scene.Object("far", new Vector3(0, 0, 5)).transform;
            var layers = new[] { new Parallax2DScroller.Layer { transform = near, scale = 2 }, new Parallax2DScroller.Layer { transform = far, scale = 0.5f } };
            rig.GetComponentInChildren<CameraController>().Set("defaultScroller", rig.AddComponent<Parallax2DScroller>().Set("layers", layers.ToList()));
        });

        ScrollTo(1, 0.25f);

        Near(new Vector3(-2, 1, 1), near.position);
        // Each layer moves by −(scrolling − 0.5) × 2 × its scale. For near, x is −0.5 × 2 × 2 = −2
        // and y is 0.25 × 2 × 2 = 1. z and the camera stay put.
        Near(new Vector3(-0.5f, 0.25f, 5), far.position);
        Near(new Vector3(0, 0, -10), camera.transform.position);
    }

    [Fact]
    public void Parallax3DScrollerOrbitsItsTargetWithinItsAngles()
    {
        Parallax3DScroller scroller = null;
        Load(rig =>
        {
            scroller = rig.AddComponent<Parallax3DScroller>().Set("rotateX", new Vector2(-90, 90));
            scroller.lookAt = Scene.Object("center", Vector3.zero).transform;
        });
        CameraController.Scroller = scroller;

        ScrollTo(0.5f, 0.5f);
        var middle = camera.transform.position;
        ScrollTo(1, 0.5f);

        Near(new Vector3(0, 0, -10), middle);
        // The middle of the range leaves the start pose. x at 1 takes the top of rotateX, 90
        // degrees, to (−10, 0, 0). Becoming current also made the camera perspective.
        Near(new Vector3(-10, 0, 0), camera.transform.position);
        Assert.False(camera.orthographic);
    }

    [Fact]
    public void GetFrustumGivesHalfSizesForBothProjectionsAndCopyCameraCopiesItsFourSettings()
    {
        Load(rig => { });
        var copy = new GameObject().AddComponent<Camera>();

        var orthographic = CameraUtilities.GetFrustum(camera, 100);
        camera.orthographic = false;
        camera.fieldOfView = 60;
        var perspective = CameraUtilities.GetFrustum(camera);
        camera.farClipPlane = 50;
        CameraUtilities.CopyCamera(copy, camera);

        Near(new Vector2(10 * 1080 / 1920f, 10), orthographic);
        Near(new Vector2(10 * MathF.Tan(MathF.PI / 6) * 1080 / 1920f, 10 * MathF.Tan(MathF.PI / 6)), perspective);
        // The orthographic half sizes are size × aspect and size, 5.625 and 10; the distance of
        // 100 does not enter them. The perspective call, given no distance, returns 10 × tan 30°
        // times the aspect and 10 × tan 30°. CopyCamera carries over aspect, projection, size and
        // far plane.
        Assert.Equal((1080 / 1920f, false, 10f, 50f), (copy.aspect, copy.orthographic, copy.orthographicSize, copy.farClipPlane));
    }
}

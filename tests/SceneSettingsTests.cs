/*
 * Drives each wallpaper scene setting through Scene.Setting with a string value and checks the
 * effect on the Unity object it targets. It also tests the motion-event, touch and scrollbar
 * helpers. Load builds one scene with every setting controller, keeps their targets in static
 * fields, and steps one frame so the controllers have started before a test changes a value. Tests
 * that need fewer parts call Scene.Load themselves. Every Load reassigns the static fields, so a
 * test reads targets only after its own Load.
 */
using System.Collections.Generic;
using System.Linq;
using IxdaRen.uLiveWallpaper;
using IxdaRen.uLiveWallpaper.Demos;
using PelsaLio.Common;
using PelsaLio.ULWP;
using PelsaLio.ULWP.Settings;
using PelsaLio.ULWP.TouchController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneSettingsTests
{
    static GameObject stars;
    static SpriteRenderer sky, background;
    static AudioSource sound;
    static Transform moon;
    static ParticleSystem rain;
    static TapToOpenSettings tap;
    static readonly Material day = new Material { name = "day" }, night = new Material { name = "night" };

    /// <summary>
    /// Every scene setting on its target, each under the key its Reset presets or "K".
    /// </summary>
    static void Load()
    {
        // The skybox starts on day, so only a switch to the id night can make it equal night
        // later.
        RenderSettings.skybox = day;
        Scene.Load(() =>
        {
            Scene.Add<EventsProxy>();
            Scene.Add<Settings>();
            var c = new GameObject("controllers");
            c.AddComponent<FramesPerSecondSettingController>();
            c.AddComponent<OpenSettingsOnDoubleTapController>();
            tap = Scene.Add<TapToOpenSettings>();
            // The keys set here are the ones the tests pass to Scene.Setting; the frame-rate and
            // double-tap controllers above get no key and answer to the ones their Reset presets.
            c.AddComponent<GameObjectVisibilitySetting>().Set("SettingKey", "Stars").Targets = new[] { stars = new GameObject("stars") };
            c.AddComponent<MaterialColorSetting>().Set("SettingKey", "Sky").TargetRenderer = sky = Scene.Add<SpriteRenderer>();
            c.AddComponent<AudioSourceVolumeSetting>().Set("SettingKey", "Volume").Source = sound = Scene.Add<AudioSource>();
            (moon = new GameObject("moon").transform).localScale = new Vector3(2, 2, 2);
            // The moon starts at scale 2, and the Moon test scales from that value.
            c.AddComponent<ScaleSetting>().Set("SettingKey", "Moon").Set("targets", new[] { moon });
            c.AddComponent<SkyboxMaterialSetting>().Set("SettingKey", "Skybox").Skyboxes.Add(new SkyboxMaterialSetting.SkyboxMaterial { id = "night", Material = night });
            c.AddComponent<SpriteRosourceTexture>().Set("SettingKey", "Background").Renderer = background = Scene.Add<SpriteRenderer>();
            (rain = Scene.Add<ParticleSystem>()).startSize = 0.5f;
            // Rain starts with startSize 0.5 and the system's own emission rate, which the two
            // particle settings scale from.
            c.AddComponent<ParticleSystemIntensitySetting>().Set("SettingKey", "Rain").Set("targetParticleSystem", new[] { rain });
            c.AddComponent<ParticlesSystemParticleSizeSetting>().Set("SettingKey", "RainSize").Set("targetParticleSystem", new[] { rain });
        });
        // One frame lets every controller start, so the frame-rate controller has already applied
        // its default before the test reads it.
        Scene.Frames(1);
    }

    [Fact]
    public void FramesPerSecondTakesARateInItsRangeAndTheDefaultOtherwise()
    {
        (QualitySettings.vSyncCount, Application.targetFrameRate) = (1, -1);
        Load();
        // vSync started at 1 and targetFrameRate at -1, so (0, 30) here shows that loading turned
        // vSync off and set the default rate.
        var atAwake = (QualitySettings.vSyncCount, Application.targetFrameRate);

        // ToList applies the values at once and in order. 24 is taken, 5 is out of range and fast
        // does not parse, and both of those give the default 30.
        var rates = new[] { "24", "5", "24", "fast" }.Select(value => { Scene.Setting("FramesPerSecond", value); return Application.targetFrameRate; }).ToList();

        Assert.Equal((0, 30), atAwake);
        Assert.Equal(new[] { 24, 30, 24, 30 }, rates);
    }

    [Fact]
    public void GameObjectVisibilityHidesAndShowsItsTargets()
    {
        Load();

        Scene.Setting("Stars", "false");
        bool hidden = stars.activeSelf;
        Scene.Setting("Stars", "true");

        Assert.False(hidden);
        Assert.True(stars.activeSelf);
    }

    [Fact]
    public void MaterialColorTurnsAndroidsArgbIntoTheMaterialsColour()
    {
        Load();

        // Read as unsigned, -13408615 is 0xFF336699: alpha 255 gives 1, and red 51, green 102 and
        // blue 153 over 255 give 0.2, 0.4 and 0.6.
        Scene.Setting("Sky", "-13408615");

        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), sky.material.color);
    }

    [Fact]
    public void AudioSourceVolumeTakesTheNormalizedValue()
    {
        Load();

        // The value is a percentage: 80 becomes volume 0.8.
        Scene.Setting("Volume", "80");

        Assert.Equal(0.8f, sound.volume);
    }

    [Fact]
    public void ScaleScalesTheInitialScaleThroughTheIntensityCurve()
    {
        Load();

        // From the initial scale 2, 25 gives 1 (factor 0.5) and 100 gives 8 (factor 4). Because 8
        // is not 1 times 4, each value scales the initial scale, not the current one.
        Scene.Setting("Moon", "25");
        var quarter = moon.localScale;
        Scene.Setting("Moon", "100");

        Assert.Equal(new Vector3(1, 1, 1), quarter);
        Assert.Equal(new Vector3(8, 8, 8), moon.localScale);
    }

    [Fact]
    public void SkyboxTakesAKnownIdAndLogsAnUnknownOne()
    {
        Load();

        Scene.Setting("Skybox", "night");
        // Scene.Log captures what is logged during the call. The unknown id sunset shows up there
        // as a NullReferenceException, and the skybox stays night.
        var log = Scene.Log(() => Scene.Setting("Skybox", "sunset"));

        Assert.Equal(night, RenderSettings.skybox);
        Assert.Contains("NullReferenceException", log);
    }

    [Fact]
    public void TheBackgroundComesFromItsResourceAndIsNoneWithoutOne()
    {
        Load();
        // The renderer already holds sprite 01 after the first frame, before any setting is sent.
        var atStart = background.sprite.name;

        Scene.Setting("Background", "02");
        var second = background.sprite.name;
        // 03 leaves the renderer with no sprite.
        Scene.Setting("Background", "03");

        Assert.Equal(("01", "02"), (atStart, second));
        Assert.True(background.sprite == null);
    }

    [Fact]
    public void ParticleSettingsScaleTheRateAndSizeFoundAtStart()
    {
        Load();

        // The rate is scaled from the rate found at start, 10, not from the previous value. The
        // later 75 gives factor 2.25 whatever 100 did before it. Size 25 halves the start size 0.5
        // to 0.25.
        Scene.Setting("Rain", "100");
        Scene.Setting("Rain", "75");
        Scene.Setting("RainSize", "25");

        Assert.Equal((10 * 2.25f, 0.25f), (rain.emission.rate.constant, rain.startSize));
    }

    [Fact]
    public void OpenSettingsOnDoubleTapDisablesAndEnablesTapToOpenSettings()
    {
        Load();

        // This controller got no key in Load, so it answers to OpenSettingsOnDoubleTap; false
        // disables the TapToOpenSettings component.
        Scene.Setting("OpenSettingsOnDoubleTap", "false");
        bool disabled = tap.enabled;
        Scene.Setting("OpenSettingsOnDoubleTap", "true");

        Assert.False(disabled);
        Assert.True(tap.enabled);
    }

    [Fact]
    public void MotionEventsTurnATouchMessageIntoAMotionEventWithAllItsPointers()
    {
        // Only the proxy and MotionEvents are needed: a raw message handed to the proxy reaches
        // MotionEvents and fires its event.
        Scene.Load(() => { Scene.Add<EventsProxy>(); Scene.Add<MotionEvents>(); });
        Scene.Frames(1);
        var events = new List<MotionEvents.MotionEvent>();
        MotionEvents.OnMotionEventCallback record = events.Add;
        // OnMotionEvent is static, so the handler is removed right after the message to keep it
        // out of other tests.
        MotionEvents.OnMotionEvent += record;

        // After the headers, parameters come as name&value pairs. X.0 and Y.0 belong to pointer 0
        // and X.1 and Y.1 to pointer 1, and Action 5 is ACTION_POINTER_DOWN.
        Object.FindObjectOfType<EventsProxy>().Receive("WallpaperOnTouchEvent;onTouchEvent;PARAMETERS;PointerCount&2&DeviceId&3&Action&5&X.0&1&Y.0&2&X.1&3.5&Y.1&4&");
        MotionEvents.OnMotionEvent -= record;

        var e = Assert.Single(events);
        // X and Y without an index read pointer 0.
        Assert.Equal((2, 3, MotionEvents.MotionEvent.ACTION_POINTER_DOWN, 1f, 2f), (e.PointerCount, e.DeviceId, e.Action, e.X, e.Y));
        Assert.Equal((3.5f, 4f), (e.getX(1), e.getY(1)));
    }

    /// <summary>
    /// Records each call with its touch phase, so the listener path can be compared with the static
    /// callbacks.
    /// </summary>
    class Listener : ITouchListener
    {
        public readonly List<string> Calls = new List<string>();
        public void OnTouchStart(Touch touch) => Calls.Add("start " + touch.phase);
        public void OnTouchContinues(Touch touch) => Calls.Add("continues " + touch.phase);
        public void OnTouchFinish(Touch touch) => Calls.Add("finish " + touch.phase);
    }

    [Fact]
    public void TouchDetectorSendsTheDevicesTouchesByPhaseToItsEventsAndListeners()
    {
        Scene.Load(() => Scene.Add<TouchDetector>());
        var listener = new Listener();
        var events = new List<string>();
        TouchDetector.OnTouchStartCallback start = t => events.Add("start " + t.phase);
        TouchDetector.OnTouchContinuesCallback continues = t => events.Add("continues " + t.phase);
        TouchDetector.OnTouchFinishCallback finish = t => events.Add("finish " + t.phase);
        TouchDetector.OnTouchStart += start;
        TouchDetector.OnTouchContinues += continues;
        TouchDetector.OnTouchFinish += finish;
        TouchDetector.RegisterListener(listener);
        // One touch per phase. Input.touches is emptied after the frame so later frames see no
        // touches.
        Input.touches = new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary, TouchPhase.Ended, TouchPhase.Canceled }
            .Select(phase => new Touch { phase = phase }).ToArray();

        Scene.Frames(1);
        Input.touches = new Touch[0];
        // The detector's events and listener list are static, so everything is unregistered before
        // asserting.
        TouchDetector.UnregisterListener(listener);
        TouchDetector.OnTouchStart -= start;
        TouchDetector.OnTouchContinues -= continues;
        TouchDetector.OnTouchFinish -= finish;

        // Began starts a touch, Moved and Stationary continue it, and Ended and Canceled finish
        // it, in the order of the touches.
        var expected = new[] { "start Began", "continues Moved", "continues Stationary", "finish Ended", "finish Canceled" };
        Assert.Equal(expected, events);
        Assert.Equal(expected, listener.Calls);
    }

    [Fact]
    public void TheScrollbarShowsOnlyWhileTheContentIsTallerThanItsContainer()
    {
        RectTransform content = null;
        Scrollbar scrollbar = null;
        Scene.Load(() =>
        {
            var container = new GameObject("view").AddComponent<RectTransform>();
            container.sizeDelta = new Vector2(100, 100);
            content = new GameObject("content").AddComponent<RectTransform>();
            scrollbar = Scene.Add<Scrollbar>();
            content.gameObject.AddComponent<ScrollbarEnabler>().Set("_container", container).Set("_content", content).Set("_scrollbar", scrollbar);
        });

        // The query is lazy: each height is applied and a frame stepped only when Assert.Equal
        // enumerates it, one after another.
        var shown = new[] { 100f, 200f, 100f }.Select(height =>
        {
            content.sizeDelta = new Vector2(100, height);
            Scene.Frames(1);
            return scrollbar.gameObject.activeSelf;
        });

        // The container is 100 high. An equal height hides the scrollbar, 200 shows it, and going
        // back to 100 hides it again.
        Assert.Equal(new[] { false, true, false }, shown);
    }
}

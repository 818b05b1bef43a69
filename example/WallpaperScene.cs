// The wallpaper scene (build index 1), built as a scene author would: objects, components and their
// serialized fields, set through EnginePlayer.Set. Report tells what the scene now shows.
using System.Collections.Generic;
using System.Linq;
using IxdaRen.uLiveWallpaper;
using IxdaRen.uLiveWallpaper.Demos;
using PelsaLio.Common;
using PelsaLio.Spawner;
using PelsaLio.ULWP;
using PelsaLio.ULWP.Behaviours;
using PelsaLio.ULWP.Camera;
using PelsaLio.ULWP.Settings;
using PelsaLio.ULWP.TouchController;
using UnityEngine;
using UnityEngine.UI;

sealed class WallpaperScene
{
    /// <summary>
    /// Created by its field initializer, which runs before the constructor body, so this object
    /// exists ahead of the camera. Its EventsProxy component is added only after the camera. It is
    /// public, unlike the other scene objects.
    /// </summary>
    public readonly GameObject Proxy = new GameObject("EventsProxy");
    /// <summary>
    /// Each readonly field below is filled once in the constructor. Report reads them back to show
    /// what scrollers, behaviours, spawners and settings have since done to these objects.
    /// </summary>
    readonly Camera camera;
    readonly Transform[] layers;
    readonly Parallax3DScroller orbit;
    readonly AutomaticMovement automaticMovement;
    readonly TapToOpenSettings tapToOpenSettings;
    readonly GameObject stars;
    readonly SpriteRenderer sky, background;
    readonly AudioSource ambience;
    readonly Transform moon, lantern;
    readonly Text greeting;
    readonly ParticleSystem rain;
    readonly SpawnerTimeEmitter timeEmitter;
    readonly SpawnerBurstEmitter burstEmitter;
    readonly SpawnerRandomScale randomScale;
    /// <summary>
    /// Holds every clone that CountSpawned has ever found. Because it is a set, a clone found on
    /// many frames counts once. Destroyed clones stay in it, and Report tells them from live ones
    /// by the engine's null comparison.
    /// </summary>
    readonly HashSet<Movement> spawned = new HashSet<Movement>();
    /// <summary>
    /// The scroll view's content, 900 by 1200 at start inside a 1600-high container. It is public,
    /// so its size can be changed from outside and ScrollbarEnabler's response read on Report's
    /// scrollbar line.
    /// </summary>
    public readonly RectTransform Content;
    readonly Scrollbar scrollbar;

    /// <summary>
    /// Creates a root object that holds only T, at position (the origin by default). It returns the
    /// component rather than the object, so callers can chain Set or reach transform.
    /// </summary>
    static T Add<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var component = new GameObject(name).AddComponent<T>();
        component.transform.position = position;
        return component;
    }

    /// <summary>
    /// Makes an object with nothing but a transform, used as a position reference. Scroller
    /// corners, start poses, the spawn box and the look-at centre are all such points.
    /// </summary>
    static Transform Point(string name, Vector3 position)
    {
        var point = new GameObject(name).transform;
        point.position = position;
        return point;
    }

    public WallpaperScene()
    {
        // Orthographic with size 10, so the view is 20 units high and centred on the origin in x
        // and y.
        camera = Add<Camera>("Main Camera", new Vector3(0, 0, -10));
        camera.orthographic = true;
        camera.orthographicSize = 10;
        Proxy.AddComponent<EventsProxy>();
        var ulwp = new GameObject("ULWP");
        ulwp.AddComponent<Settings>();
        ulwp.AddComponent<MotionEvents>();
        ulwp.AddComponent<TouchDetector>();

        // The camera: the default scroller moves three layers; the others move the camera.
        var center = Point("Center", Vector3.zero);
        // Ordered far to near: z falls from 5 to 1 as the layers sit lower in y.
        layers = new[] { Point("Far Hills", new Vector3(0, -4, 5)), Point("Trees", new Vector3(0, -6, 3)), Point("Grass", new Vector3(0, -8, 1)) };
        var scrollers = new GameObject("Scrollers");
        // Scale is 0.5 × (index + 1), giving Far Hills 0.5, Trees 1 and Grass 1.5, so the nearest
        // layer gets the largest scale.
        var parallax = scrollers.AddComponent<Parallax2DScroller>().Set("layers", layers
            .Select((layer, i) => new Parallax2DScroller.Layer { transform = layer, scale = 0.5f * (i + 1) }).ToList());
        // The corners enclose 40 by 30 units. The camera's centre may move through that area less
        // the visible area.
        scrollers.AddComponent<OrtographicScroller>()
            .Set("leftBottomCorner", Point("Left Bottom", new Vector3(-20, -15, 0)))
            .Set("rightTopCorner", Point("Right Top", new Vector3(20, 15, 0)));
        scrollers.AddComponent<Simple3DScroller>().Set("minPosition", new Vector2(-4, -2)).Set("maxPosition", new Vector2(4, 2))
            .Set("minRotation", new Vector2(-20, -10)).Set("maxRotation", new Vector2(20, 10));
        // lookAt and turnAround are the same centre, so the camera circles the origin while facing
        // it.
        scrollers.AddComponent<TurnAroundPoint3DScroller>().Set("lookAt", center).Set("turnAround", center);
        // Kept in orbit for Orbit. Unlike the other settings, lookAt is a public field, so it is
        // assigned directly rather than through Set.
        orbit = scrollers.AddComponent<Parallax3DScroller>().Set("rotateX", new Vector2(-45, 45)).Set("rotateY", new Vector2(-15, 15));
        orbit.lookAt = center;
        // parallax is the scroller CameraController starts with. The other scrollers on Scrollers
        // wait until ScrollerTypeSetting or Orbit picks one.
        new GameObject("Camera Controller").AddComponent<CameraController>().Set("defaultScroller", parallax);

        // The input behaviours wait for Camera.ScrollingType; AutomaticMovement for its toggle.
        var behaviours = new GameObject("Camera Behaviours");
        behaviours.AddComponent<Scrolling>().Set("autoRegister", false);
        behaviours.AddComponent<Offset>().Set("autoRegister", false);
        behaviours.AddComponent<OffsetMomentum>().Set("autoRegister", false).Set("offsetMomentumPower", 10f);
        behaviours.AddComponent<Gyro>().Set("autoRegister", false);
        behaviours.AddComponent<Accelerometer>().Set("autoRegister", false);
        // Speed is in scrolling units per second, scaled by the ratio its setting gives. In the
        // tests a SpeedRatio of 100 makes that ratio 4, so x here would gain 0.1 × 4 = 0.4 per
        // second.
        automaticMovement = behaviours.AddComponent<AutomaticMovement>().Set("autoRegister", false).Set("speed", new Vector2(0.1f, 0.05f));
        // Limits, Loop and OrthographicCameraParameters keep the default autoRegister, so they
        // stay registered whatever scrolling type is chosen, as Loop does in the tests. yMin and
        // yMax hold scrolling y to its middle half, 0.25 to 0.75. limitX stays off, so x is
        // untouched.
        behaviours.AddComponent<Limits>().Set("limitY", true).Set("yMin", 0.25f).Set("yMax", 0.75f);
        // Only x wraps, with 1.2 becoming 0.2. y is left to the Limits above.
        behaviours.AddComponent<Loop>().Set("loopY", false);
        // The camera takes the portrait or the landscape start pose when the screen's width
        // changes. The landscape pose sits 2 units higher.
        behaviours.AddComponent<OrthographicCameraParameters>()
            .Set("portraitStartPosition", Point("Portrait Start", new Vector3(0, 0, -10)))
            .Set("landscapeStartPosition", Point("Landscape Start", new Vector3(0, 2, -10)));

        // What the settings act on.
        tapToOpenSettings = Add<TapToOpenSettings>("Tap To Open Settings");
        stars = new GameObject("Stars");
        sky = Add<SpriteRenderer>("Sky");
        background = Add<SpriteRenderer>("Background");
        ambience = Add<AudioSource>("Ambience");
        // Moon.Size scales this transform, and Report reads its scale and z angle. That is why the
        // transform is kept rather than the Rotation.
        moon = Add<Rotation>("Moon", new Vector3(5, 7, 2)).Set("RotationSpeed", new Vector3(0, 0, 10)).transform;
        // Swings between −20 and 20 degrees about z over a period of 2, in LINEAR mode. Report
        // shows the current angle.
        lantern = Add<PendulumRotation>("Lantern").Set("rotationFrom", new Vector3(0, 0, -20)).Set("rotationTo", new Vector3(0, 0, 20))
            .Set("period", 2f).Set("workType", PendulumRotation.EWorkType.LINEAR).transform;
        greeting = Add<Text>("Greeting");
        rain = Add<ParticleSystem>("Rain");
        // The starting size that the Rain.Size setting acts on and Report shows.
        rain.startSize = 0.2f;
        // This same material is reused as the day entry of the Skybox setting below. Report's
        // skybox line therefore reads Day until that setting picks night.
        RenderSettings.skybox = new Material { name = "Day" };

        // Falling leaves: prototypes and configurators under the Spawner, two emitters driving it.
        var leaves = Add<Spawner>("Leaves").transform;
        // Like Add, but parents the new object under the Spawner after Add has placed it at the
        // origin.
        T Child<T>(string name) where T : Component, new()
        {
            var component = Add<T>(name);
            component.transform.parent = leaves;
            return component;
        }
        // Three prototypes, keyed leaf, petal and seed, share Leaf's movement and removal
        // components. They differ only in how they turn: spinning at 90 about z, swinging between
        // −30 and 30, or facing as a Billboard.
        Child<SpawnerPrototypes>("Prototypes").Set("prototypes", new List<SpawnerPrototypes.Prototype> {
            new SpawnerPrototypes.Prototype { id = "leaf", prototype = Leaf("Leaf").AddComponent<Rotation>().Set("RotationSpeed", new Vector3(0, 0, 90)).gameObject },
            new SpawnerPrototypes.Prototype { id = "petal", prototype = Leaf("Petal").AddComponent<PendulumRotation>()
                .Set("rotationFrom", new Vector3(0, 0, -30)).Set("rotationTo", new Vector3(0, 0, 30)).gameObject },
            new SpawnerPrototypes.Prototype { id = "seed", prototype = Leaf("Seed").AddComponent<Billboard>().gameObject } });
        // The box spans x −10 to 10 and y 8 to 10, the top strip of a 20-high view centred on the
        // origin.
        var area = Child<SpawnerBoxPosition>("Spawn Area");
        area.PositionFrom = Point("Spawn From", new Vector3(-10, 8, 0));
        area.PositioTo = Point("Spawn To", new Vector3(10, 10, 0));
        Child<SpawnerRandomRotation>("Random Rotation").RotateZ = true;
        // Kept, like the two emitters below, because Report reads it and a Leaves setting is bound
        // to it.
        randomScale = Child<SpawnerRandomScale>("Random Scale");
        randomScale.ScaleFrom = new Vector3(0.5f, 0.5f, 1);
        Child<SpawnerRandomSprite>("Random Sprite").Sprites = new List<Sprite> { new Sprite { name = "green" }, new Sprite { name = "gold" } };
        timeEmitter = Child<SpawnerTimeEmitter>("Time Emitter");
        timeEmitter.BaseIntensity = 2;
        burstEmitter = Child<SpawnerBurstEmitter>("Burst Emitter");
        burstEmitter.Periodicity = 3;
        burstEmitter.CountTo = 4;

        // The settings, under the keys that their Reset presets or that this scene names.
        var controllers = new GameObject("Setting Controllers");
        controllers.AddComponent<ScrollTypeSetting>();
        controllers.AddComponent<ScrollerTypeSetting>();
        controllers.AddComponent<ScrollingSensitivitySetting>();
        controllers.AddComponent<AutomaticMovementSpeedRationSetting>();
        controllers.AddComponent<AutomaticMovementChangeDirectionSetting>();
        // Bound to the same AutomaticMovement instance that was added with autoRegister false
        // above, so this key alone switches the drift on and off.
        controllers.AddComponent<CameraBehaviourSetting>().Set("SettingKey", "Camera.AutomaticMovement").Set("behaviour", automaticMovement);
        controllers.AddComponent<FramesPerSecondSettingController>();
        controllers.AddComponent<OpenSettingsOnDoubleTapController>();
        controllers.AddComponent<GameObjectVisibilitySetting>().Set("SettingKey", "Stars.Visible").Targets = new[] { stars };
        controllers.AddComponent<MaterialColorSetting>().Set("SettingKey", "Sky.Color").TargetRenderer = sky;
        controllers.AddComponent<AudioSourceVolumeSetting>().Set("SettingKey", "Sound.Volume").Source = ambience;
        controllers.AddComponent<ScaleSetting>().Set("SettingKey", "Moon.Size").Set("targets", new[] { moon });
        // The Skybox setting chooses by id between day, the material already on RenderSettings,
        // and a new night material.
        controllers.AddComponent<SkyboxMaterialSetting>().Set("SettingKey", "Skybox").Skyboxes = new List<SkyboxMaterialSetting.SkyboxMaterial> {
            new SkyboxMaterialSetting.SkyboxMaterial { id = "day", Material = RenderSettings.skybox },
            new SkyboxMaterialSetting.SkyboxMaterial { id = "night", Material = new Material { name = "Night" } } };
        controllers.AddComponent<SpriteRosourceTexture>().Set("SettingKey", "Background").Renderer = background;
        controllers.AddComponent<UITextSettingController>().Set("SettingKey", "Greeting").TextComponent = greeting;
        controllers.AddComponent<ParticleSystemIntensitySetting>().Set("SettingKey", "Rain.Intensity").Set("targetParticleSystem", new[] { rain });
        controllers.AddComponent<ParticlesSystemParticleSizeSetting>().Set("SettingKey", "Rain.Size").Set("targetParticleSystem", new[] { rain });
        controllers.AddComponent<SpawnerEmitterIntensitySetting>().Set("SettingKey", "Leaves.Intensity").Emitter = timeEmitter;
        controllers.AddComponent<SpawnerEmitterCountSetting>().Set("SettingKey", "Leaves.Count").Emitter = burstEmitter;
        controllers.AddComponent<SpawnerScaleSetting>().Set("SettingKey", "Leaves.Scale").Scale = randomScale;

        // A scroll view whose scrollbar shows only while the content is taller than its container.
        var container = new GameObject("Scroll View").AddComponent<RectTransform>();
        container.sizeDelta = new Vector2(900, 1600);
        Content = new GameObject("Content").AddComponent<RectTransform>();
        Content.parent = container;
        // At 1200, the content is shorter than the 1600 container, so the scrollbar starts hidden.
        // It shows once Content grows past 1600.
        Content.sizeDelta = new Vector2(900, 1200);
        scrollbar = Add<Scrollbar>("Scrollbar");
        Content.gameObject.AddComponent<ScrollbarEnabler>().Set("_container", container).Set("_content", Content).Set("_scrollbar", scrollbar);
    }

    /// <summary>
    /// A falling prototype, outside the scene until the Spawner clones it.
    /// </summary>
    static GameObject Leaf(string name)
    {
        var leaf = EnginePlayer.Prefab(name);
        leaf.AddComponent<SpriteRenderer>();
        leaf.AddComponent<Movement>().Speed = new Vector3(0.5f, -2, 0);
        leaf.AddComponent<LifeTime>().Set("lifeTime", 5f);
        leaf.AddComponent<DestroyOnOutOfPlane>().Value = 0;
        var box = leaf.AddComponent<DestroyOnOutOfBox>();
        // The box is 24 by 24 by 10 around the origin. Both the 20-high view and the spawn strip
        // lie inside it.
        box.PointFrom = new Vector3(-12, -12, -5);
        box.PointTo = new Vector3(12, 12, 5);
        return leaf;
    }

    /// <summary>
    /// Counted by the host each frame, so that it sees spawned objects come and go.
    /// </summary>
    public void CountSpawned() => spawned.UnionWith(Object.FindObjectsOfType<Movement>().Where(m => m.name.EndsWith("(Clone)")));

    /// <summary>
    /// Makes the Parallax3DScroller current directly, without going through ScrollerTypeSetting. In
    /// the tests, assigning that scroller this way leaves the camera perspective.
    /// </summary>
    public void Orbit() => CameraController.Scroller = orbit;

    public IEnumerable<(string, string)> Report()
    {
        // Report is an iterator. This list and every value below are computed only when the caller
        // enumerates, and computed again on each enumeration.
        var alive = spawned.Where(m => m != null).ToList();
        yield return ("camera", $"{camera.transform.position} rotation {camera.transform.eulerAngles} "
            + (camera.orthographic ? $"orthographic size {camera.orthographicSize}" : "perspective"));
        yield return ("scrolling", $"{CameraController.Scrolling} by {string.Join(", ", CameraController.Behaviours.Select(b => b.GetType().Name))}");
        yield return ("scroller", CameraController.Scroller.GetType().Name);
        yield return ("layers x", string.Join(", ", layers.Select(l => l.position.x.ToString("F2"))));
        yield return ("leaves", $"{alive.Count} alive of {spawned.Count} spawned"
            + (alive.Count > 0 ? $", the oldest at {alive[0].transform.position} scale {alive[0].transform.localScale}" : ""));
        yield return ("leaf emitters", $"intensity {timeEmitter.Intensity:F2}, count {burstEmitter.Count:F2}, scale factor {randomScale.ScaleFactor:F2}");
        yield return ("sensitivity", $"scrolling {CameraController.ScrollingSensitivity:F2}, automatic speed {CameraController.AutomaticMovementSpeedRatio:F2}, bounce {automaticMovement.ChangeDirection}");
        yield return ("frame rate", $"{Application.targetFrameRate}, vSync {QualitySettings.vSyncCount}");
        yield return ("double tap opens settings", tapToOpenSettings.enabled.ToString());
        yield return ("stars shown", stars.activeSelf.ToString());
        yield return ("sky colour", sky.material.color.ToString());
        yield return ("volume", ambience.volume.ToString("F2"));
        yield return ("moon", $"scale {moon.localScale}, turned {moon.eulerAngles.z:F0}");
        yield return ("lantern swing", lantern.eulerAngles.z.ToString("F0"));
        yield return ("skybox", RenderSettings.skybox.name);
        // A background with no sprite reads none, and a null greeting reads as empty.
        yield return ("background", background.sprite?.name ?? "none");
        yield return ("greeting", greeting.text ?? "");
        yield return ("rain", $"rate {rain.emission.rate.constant:F2}, size {rain.startSize:F2}");
        yield return ("scrollbar", scrollbar.gameObject.activeSelf ? "shown" : "hidden");
    }
}

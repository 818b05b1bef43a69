/*
 * Tests the spawner and the per-object behaviours by building small scenes, spawning or stepping
 * frames with given delta times, and checking names, positions, scales, rotations and how many
 * objects live. Load puts a Spawner under which its prototype, box position, rotation, scale and
 * sprite helpers sit as children. It then steps a zero-length frame so the spawner has started but
 * nothing time-based has run. Prefab clones carry a Movement falling one unit per second, and
 * Alive counts Movement components, so it counts the clones in the scene. Static fields hold the
 * prefabs and spawner from the latest Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelsaLio.Common;
using PelsaLio.Spawner;
using PelsaLio.ULWP.Behaviours;
using PelsaLio.ULWP.Settings;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SpawnerTests
{
    static Spawner spawner;
    static GameObject leaf, petal, seed;
    /// <summary>
    /// Two sprites whose names show up on the clones' renderers.
    /// </summary>
    static readonly Sprite[] sprites = { new Sprite { name = "green" }, new Sprite { name = "gold" } };

    static GameObject Prefab(string name)
    {
        // Every prefab gets a SpriteRenderer for SpawnerRandomSprite to fill. It also gets a
        // Movement of one unit per second down, which the tests use both to move clones and to
        // count them.
        var prefab = EnginePlayer.Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Movement>().Speed = new Vector3(0, -1, 0);
        return prefab;
    }

    static T Child<T>() where T : Component, new()
    {
        // The object is named after the type and parented under the spawner, where the spawner's
        // helpers sit.
        var child = Scene.Add<T>(typeof(T).Name);
        child.transform.parent = spawner.transform;
        return child;
    }

    /// <summary>
    /// A Spawner with two prototypes, a box from (0, 0, 0) to (2, 4, 0), a rotation about z, a
    /// scale from 1 to 2 and two sprites among its children; then add, then Start in a frame of no time.
    /// </summary>
    static void Load(Action add = null)
    {
        Scene.Load(() =>
        {
            (leaf, petal, seed) = (Prefab("leaf"), Prefab("petal"), Prefab("seed"));
            spawner = Scene.Add<Spawner>("spawner");
            Child<SpawnerPrototypes>().Set("prototypes", new List<SpawnerPrototypes.Prototype> {
                new SpawnerPrototypes.Prototype { id = "leaf", prototype = leaf }, new SpawnerPrototypes.Prototype { id = "petal", prototype = petal } });
            var box = Child<SpawnerBoxPosition>();
            // From is the larger corner, yet samples land between zero and (2, 4, 0), so the order
            // of the corners does not matter.
            box.PositionFrom = Scene.Object("from", new Vector3(2, 4, 0)).transform;
            box.PositioTo = Scene.Object("to", Vector3.zero).transform;
            Child<SpawnerRandomRotation>().RotateZ = true;
            Child<SpawnerRandomScale>().ScaleTo = new Vector3(2, 2, 2);
            Child<SpawnerRandomSprite>().Sprites = sprites.ToList();
            add?.Invoke();
        });
        // A frame of zero delta time runs Start without letting any emitter accumulate time.
        Scene.Frames(1, 0);
    }

    /// <summary>
    /// Prefabs are not counted: right after 40 clones are spawned, Alive is exactly 40.
    /// </summary>
    static int Alive() => Object.FindObjectsOfType<Movement>().Length;

    static void InRange(Vector3 value, Vector3 from, Vector3 to)
    {
        Assert.InRange(value.x, from.x, to.x);
        Assert.InRange(value.y, from.y, to.y);
        Assert.InRange(value.z, from.z, to.z);
    }

    [Fact]
    public void TheSpawnerPlacesClonesOfItsPrototypesAsItsChildrenSayAndTheyLive()
    {
        Load();

        // 40 draws are enough to see both prototypes and both sprites.
        var clones = spawner.Spawn(40);
        var positions = clones.Select(c => c.transform.position).ToList();
        Scene.Frames(1, 0.5f);

        Assert.Equal(new[] { "gold", "green", "leaf(Clone)", "petal(Clone)" },
            clones.SelectMany(c => new[] { c.name, c.GetComponentInChildren<SpriteRenderer>().sprite.name }).Distinct().OrderBy(n => n));
        Assert.All(positions, p => InRange(p, Vector3.zero, new Vector3(2, 4, 0)));
        Assert.All(clones, c => InRange(c.transform.localScale, Vector3.one, new Vector3(2, 2, 2)));
        // More than ten different rounded z angles show that the rotation is random about z.
        Assert.True(clones.Select(c => MathF.Round(c.transform.eulerAngles.z)).Distinct().Count() > 10);
        // The 0.5 s frame moves every clone down by 0.5 at speed 1.
        Assert.Equal(positions.Select(p => p.y - 0.5f), clones.Select(c => c.transform.position.y));
        Assert.Equal(40, Alive());
    }

    class SeedConfigurator : MonoBehaviour, ISpawnParamatersConfigurator
    {
        /// <summary>
        /// A configurator among the spawner's children sets the prototype for spawns without
        /// explicit parameters, ahead of the SpawnerPrototypes list.
        /// </summary>
        public void Configure(SpawnParameters parameters) => parameters.Prototype = new SpawnParameters.SinglePrototype(seed);
    }

    [Fact]
    public void ExplicitParametersComeFirstThenTheConfiguredOnesThenTheProvider()
    {
        Load(() => Child<SeedConfigurator>());
        // The leaf prefab is turned by 10 about z after Load, so the explicit spawn shows how the
        // prototype's own rotation combines with the given one.
        leaf.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 10));

        // Spawn with no arguments returns a single object.
        var configured = spawner.Spawn();
        var explicitly = spawner.Spawn(1, new SpawnParameters {
            Prototype = new SpawnParameters.SinglePrototype(leaf), Position = new SpawnParameters.PointPosition(new Vector3(5, 5, 5)),
            Rotation = new SpawnParameters.ConstantRotation(new Vector3(0, 0, 30)) }).Single();

        Assert.Equal("seed(Clone)", configured.name);
        Assert.Equal("leaf(Clone)", explicitly.name);
        Assert.Equal(new Vector3(5, 5, 5), explicitly.transform.position);
        // The constant 30 adds to the prefab's own 10, giving 40.
        Assert.Equal(40, explicitly.transform.eulerAngles.z, 3);
        // Scale is not given explicitly, so it still comes from SpawnerRandomScale's range of 1 to
        // 2.
        InRange(explicitly.transform.localScale, Vector3.one, new Vector3(2, 2, 2));
        // A count of zero spawns nothing.
        Assert.Empty(spawner.Spawn(0));
    }

    [Fact]
    public void TheSamplersStayInTheirRanges()
    {
        Load();
        var center = Scene.Object("center", new Vector3(1, 1, 1)).transform;
        // The box takes its corners in either order here too.
        var box = new SpawnParameters.BoxPosition(new Vector3(2, 4, 0), Vector3.zero);
        var sphere = new SpawnParameters.SpherePosition(center, 2);
        var follow = new SpawnParameters.TransformPosition(center);
        var rotation = new SpawnParameters.RandomRotation(Vector3.zero, new Vector3(0, 90, 0));
        var scale = new SpawnParameters.RandomScale(Vector3.one, new Vector3(2, 3, 1));
        var fromList = new SpawnParameters.RandomFromListPrototype(new List<GameObject> { leaf, petal });
        var fromProvider = new SpawnParameters.RandomFromProviderPrototype(spawner.GetComponentInChildren<SpawnerPrototypes>());

        for (int i = 0; i < 100; i++)
        {
            InRange(box.GetPosition(), Vector3.zero, new Vector3(2, 4, 0));
            // Every sample lies on the sphere's surface at distance 2 from the centre, not inside
            // it.
            Assert.Equal(2, Vector3.Distance(sphere.GetPosition(), new Vector3(1, 1, 1)), 3);
            InRange(rotation.GetRotation(), Vector3.zero, new Vector3(0, 90, 0));
            InRange(scale.GetScale(), Vector3.one, new Vector3(2, 3, 1));
        }
        // TransformPosition reads the transform when it is sampled, so moving the centre now
        // changes its next position.
        center.position = new Vector3(7, 7, 7);

        Assert.Equal(new Vector3(7, 7, 7), follow.GetPosition());
        // 100 draws give both entries, from the list and from the provider alike.
        Assert.Equal(new[] { leaf, petal }, Enumerable.Range(0, 100).Select(i => fromList.GetPrototype()).Distinct().OrderBy(p => p.name));
        Assert.Equal(new[] { leaf, petal }, Enumerable.Range(0, 100).Select(i => fromProvider.GetPrototype()).Distinct().OrderBy(p => p.name));
    }

    [Fact]
    public void SpawnerPrototypesFindTheirEntriesByIndexAndId()
    {
        Load();
        var prototypes = spawner.GetComponentInChildren<SpawnerPrototypes>();

        Assert.Equal(2, prototypes.Count());
        // Indexes start at zero. An id that is not in the list gives null.
        Assert.Equal(petal, prototypes.Get(1));
        Assert.Equal(petal, prototypes.Get("petal"));
        Assert.Null(prototypes.Get("seed"));
    }

    [Fact]
    public void TheTimeEmitterCarriesFractionsOfAnObjectBetweenFrames()
    {
        Load(() => Child<SpawnerTimeEmitter>().BaseIntensity = 2.5f);

        // At 2.5 per second, each 0.5 s frame adds 1.25. The running totals 1.25, 1.5, 1.75 and
        // 2.0 yield 1, 1, 1 and 2 whole objects, and the fraction is carried to the next frame.
        var counts = Enumerable.Range(0, 4).Select(i => { int before = Alive(); Scene.Frames(1, 0.5f); return Alive() - before; });

        Assert.Equal(new[] { 1, 1, 1, 2 }, counts);
    }

    [Fact]
    public void TheBurstEmitterSpawnsABatchInItsCountRangeOncePerPeriod()
    {
        SpawnerBurstEmitter burst = null;
        Load(() => { burst = Child<SpawnerBurstEmitter>(); burst.CountFrom = 2; burst.CountTo = 4; });

        // ToList runs the eight frames before Count changes below. With 0.7 s steps, a batch comes
        // only in frames whose total time passes a whole second: 1.4, 2.1, 3.5, 4.2 and 5.6.
        var counts = Enumerable.Range(0, 8).Select(i => { int before = Alive(); Scene.Frames(1, 0.7f); return Alive() - before; }).ToList();
        // A quarter gives half the counts, 1 to 2: a batch of 1 in the next two frames.
        burst.Count = 0.25f;
        int quarter = Alive();
        Scene.Frames(2, 0.7f);

        Assert.Equal(new[] { false, true, true, false, true, true, false, true }, counts.Select(c => c > 0));
        // Counts are 2 or 3, so CountTo 4 is never reached.
        Assert.All(counts.Where(c => c > 0), c => Assert.InRange(c, 2, 3));
        Assert.Equal(1, Alive() - quarter);
    }

    [Fact]
    public void TheEmitterAndScaleSettingsReachIntensityCountAndScaleFactor()
    {
        SpawnerTimeEmitter time = null;
        SpawnerBurstEmitter burst = null;
        Load(() =>
        {
            Scene.Add<EventsProxy>();
            Scene.Add<Settings>();
            time = Child<SpawnerTimeEmitter>();
            burst = Child<SpawnerBurstEmitter>();
            burst.Periodicity = 0.2f;
            burst.CountTo = 2;
            // Each setting gets its key and is pointed at one emitter or at the scale helper.
            Scene.Add<SpawnerEmitterIntensitySetting>().Set("SettingKey", "Intensity").Emitter = time;
            Scene.Add<SpawnerEmitterCountSetting>().Set("SettingKey", "Count").Emitter = burst;
            Scene.Add<SpawnerScaleSetting>().Set("SettingKey", "Scale").Scale = spawner.GetComponentInChildren<SpawnerRandomScale>();
        });

        // At 100 each setting puts its own normalized property at 1. The time emitter's Count and
        // the burst emitter's Intensity, which no setting touches, stay 0.5.
        Scene.Setting("Intensity", "100");
        Scene.Setting("Count", "100");
        Scene.Setting("Scale", "100");
        int before = Alive();
        Scene.Frames(1, 0.5f);
        int emitted = Alive() - before;
        // Spawning 20 after Scale at 100 shows the 1 to 2 range widened fourfold, to 4 to 8.
        var batch = spawner.Spawn(20);

        // Four times the rate gives 2 in the half second; four times the count range, 4 to 7 in one burst.
        Assert.Equal((1, 0.5f, 1, 0.5f), (time.Intensity, time.Count, burst.Count, burst.Intensity));
        Assert.InRange(emitted, 2 + 4, 2 + 7);
        Assert.All(batch, c => InRange(c.transform.localScale, new Vector3(4, 4, 4), new Vector3(8, 8, 8)));
    }

    /// <summary>
    /// Creates an object named after T at the given position and adds T to it.
    /// </summary>
    static T Behaviour<T>(Vector3 position) where T : Component, new() => Scene.Object(typeof(T).Name, position).AddComponent<T>();

    [Fact]
    public void MovementAndRotationGoOnAtTheirSpeedsPerSecond()
    {
        Movement movement = null;
        Rotation rotation = null;
        Scene.Load(() =>
        {
            movement = Behaviour<Movement>(Vector3.one);
            movement.Speed = new Vector3(1, -2, 0);
            rotation = Behaviour<Rotation>(Vector3.zero);
            rotation.RotationSpeed = new Vector3(0, 0, 45);
        });

        // Four 0.5 s frames make 2 s: (1, 1, 1) + (1, -2, 0) × 2 = (3, -3, 1), and 45 degrees per
        // second gives 90.
        Scene.Frames(4, 0.5f);

        Assert.Equal(new Vector3(3, -3, 1), movement.transform.position);
        Assert.Equal(90, rotation.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void PendulumRotationSwingsOnATriangleOrASine()
    {
        PendulumRotation linear = null, sine = null;
        Scene.Load(() =>
        {
            // Only this one sets its work type to LINEAR; the second keeps its default, which the
            // test shows swinging on a sine.
            linear = Behaviour<PendulumRotation>(Vector3.zero).Set("rotationTo", new Vector3(0, 0, 40)).Set("workType", PendulumRotation.EWorkType.LINEAR);
            sine = Behaviour<PendulumRotation>(Vector3.zero).Set("rotationTo", new Vector3(0, 0, 40));
        });

        var angles = Enumerable.Range(0, 4).Select(i =>
        {
            Scene.Frames(1, 0.25f);
            // Rounding and then taking % 360 turns an angle read back as 360 into 0.
            return (MathF.Round(linear.transform.eulerAngles.z) % 360, MathF.Round(sine.transform.eulerAngles.z) % 360);
        });

        // In 0.25 s steps the linear swing goes 20, 40, 20, 0 over one second. The sine is at its
        // peak of 40 after the first step, then goes 20, 0, 20.
        Assert.Equal(new[] { (20f, 40f), (40f, 20f), (20f, 0f), (0f, 20f) }, angles);
    }

    [Fact]
    public void BillboardFacesAwayFromTheCamera()
    {
        Billboard billboard = null;
        Scene.Load(() =>
        {
            // The camera sits on +x, ten units from the billboard at the origin.
            Scene.Add<Camera>().transform.position = new Vector3(10, 0, 0);
            billboard = Behaviour<Billboard>(Vector3.zero);
        });

        Scene.Frames(1);

        // A yaw of 270 points the forward axis along -x, away from the camera.
        Assert.Equal(270, billboard.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void LifeTimeDestroysOnTheFirstFrameBeyondIt()
    {
        LifeTime lifeTime = null;
        Scene.Load(() => lifeTime = Behaviour<LifeTime>(Vector3.zero));

        // After 1 s of frames the object is still there; after 1.5 s it is gone. The null checks
        // use Unity's overloaded equality, which is true for destroyed objects.
        Scene.Frames(2, 0.5f);
        bool aliveAtItsEnd = lifeTime != null;
        Scene.Frames(1, 0.5f);

        Assert.True(aliveAtItsEnd);
        Assert.True(lifeTime == null);
    }

    [Fact]
    public void ObjectsOutsideTheirBoxOrPastTheirPlaneAreDestroyed()
    {
        var objects = new List<Component>();
        Scene.Load(() =>
        {
            foreach (var z in new[] { 0f, 2f })
            {
                // The box runs from (-1, -1, -1) to (1, 1, 1): z 0 lies inside and z 2 outside.
                var box = Behaviour<DestroyOnOutOfBox>(new Vector3(0, 0, z))
                    .Set("TransformFrom", Scene.Object("from", new Vector3(-1, -1, -1)).transform).Set("TransformTo", Scene.Object("to", Vector3.one).transform);
                objects.Add(box);
            }
            foreach (var y in new[] { -9f, -11f })
                objects.Add(Behaviour<DestroyOnOutOfPlane>(new Vector3(0, y, 0)));
            foreach (var x in new[] { 4f, 6f })
            {
                // An X plane with MORE and value 5: x 4 stays and x 6 is destroyed.
                var plane = Behaviour<DestroyOnOutOfPlane>(new Vector3(x, 0, 0));
                (plane.Plane, plane.WorkType, plane.Value) = (DestroyOnOutOfPlane.EPlane.X, DestroyOnOutOfPlane.EWorkType.MORE, 5);
                objects.Add(plane);
            }
        });

        Scene.Frames(1);

        // The objects were added in pairs of a survivor and then one that goes, so the results
        // alternate.
        Assert.Equal(new[] { true, false, true, false, true, false }, objects.Select(o => o != null));
    }
}

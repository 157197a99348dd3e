/*
 * Tests a set of scene components, each on a small fixture built with Box, Make or Engine.Prefab.
 * They are run for a frame or a set time and then checked for position, events, spawned objects,
 * mesh, material, light or render state. Several tests check that per-object copies, such as a
 * mesh, a material or a restored fog setting, leave shared assets or global settings as they were.
 * The two nested MonoBehaviours record messages and render-time state for the assertions.
 */
using System.Collections.Generic;
using System.Reflection;
using SolvoNix;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class WorldTests : TestBase
{
    /// <summary>
    /// The method names must match the messages the boundary sends, because they are called by name
    /// and never directly.
    /// </summary>
    class BoundaryListener : MonoBehaviour
    {
        public List<string> heard = new List<string>();
        void WarningBoundaryBreached() => heard.Add("breached");
        void WarningBoundaryMaintained() => heard.Add("maintained");
        void DeathBoundaryBreached() => heard.Add("death breached");
        void DeathBoundaryMaintained() => heard.Add("death maintained");
    }

    class FogProbe : MonoBehaviour
    {
        public bool fogInRender = true;
        /// <summary>
        /// Captures the global fog flag while this object's camera renders, so it can be compared
        /// with the flag afterwards.
        /// </summary>
        void OnPostRender() => fogInRender = RenderSettings.fog;
    }

    /// <summary>
    /// This makes a unit collider scaled to the given size, so the size in world units equals the
    /// scale.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.transform.localScale = size;
        go.AddComponent<Collider>();
        return go;
    }

    static Material Mat() => new Material(Shader.Find("Standard"));

    [Fact]
    public void AlignToSurfaceTiltsUpToTheGroundBelow()
    {
        // The slope is rolled 20° about z. A rock above it must tilt to match: its up is 20° off
        // world up and its right rises by sin 20° ≈ 0.34, which is above 0.3.
        Box("Slope", Vector3.zero, new Vector3(20f, 1f, 20f)).transform.rotation = Quaternion.Euler(0f, 0f, 20f);
        var rock = Make<AlignToSurface>(a => a.transform.position = new Vector3(0f, 5f, 0f));
        Engine.Frame();
        Assert.Equal(20f, Vector3.Angle(Vector3.up, rock.transform.up), 1);
        Assert.True(rock.transform.right.y > 0.3f);
    }

    [Theory]
    [InlineData(false, "")]
    [InlineData(true, "death ")]
    public void BoundaryTellsWhatEntersAndLeavesIt(bool death, string kind)
    {
        Engine.Build(() =>
        {
            var area = Box("Area", Vector3.zero, Vector3.one * 10f).AddComponent<PlayAreaBoundary>();
            area.GetComponent<Collider>().isTrigger = true;
            (area.warningBoundary, area.deathBoundary) = (!death, death);
        });
        // The sub starts inside the 10-unit area, so the first frame hears "maintained". Moving it
        // to x = 20 puts it 15 units past the edge, so it hears "breached".
        var sub = Box("Sub", Vector3.zero, Vector3.one);
        sub.AddComponent<Rigidbody>();
        var listener = sub.AddComponent<BoundaryListener>();
        Engine.Frame();
        sub.transform.position = new Vector3(20f, 0f, 0f);
        Engine.Frame();
        Assert.Equal(new[] { kind + "maintained", kind + "breached" }, listener.heard);
    }

    [Fact]
    public void CollisionForwarderHandsTriggersAndCollisionsToItsDelegates()
    {
        var heard = new List<string>();
        var forwarder = Make<BranoTia.Utility.CollisionForwarder>(f => f.gameObject.AddComponent<Collider>());
        forwarder.OnTrigger = c => heard.Add("trigger " + c.name);
        forwarder.OnCollision = c => heard.Add("collision " + c.collider.name);
        // The trigger box Sonar must go to OnTrigger and the solid box Sub to OnCollision, in that
        // order, each overlapping the forwarder at the origin.
        Box("Sonar", Vector3.zero, Vector3.one).AddComponent<Rigidbody>().GetComponent<Collider>().isTrigger = true;
        Engine.Frame();
        Box("Sub", Vector3.zero, Vector3.one).AddComponent<Rigidbody>();
        Engine.Frame();
        Assert.Equal(new[] { "trigger Sonar", "collision Sub" }, heard);
    }

    [Fact]
    public void TagInLineOfSightReportsWhatTheCrosshairIsOn()
    {
        new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
        var target = Box("Target", new Vector3(0f, 0f, 10f), Vector3.one);
        target.tag = "Enemy";
        int success = 0, fail = 0;
        Make<TagInLineOfSight>(t =>
        {
            // tag, layerMask and the two events are private instance fields, so they are set by
            // reflection; ~0 sets every layer bit.
            FieldInfo F(string name) => typeof(TagInLineOfSight).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            F("tag").SetValue(t, "Enemy");
            F("layerMask").SetValue(t, (LayerMask)~0);
            ((UnityEvent)F("onSuccess").GetValue(t)).AddListener(() => success++);
            ((UnityEvent)F("onFail").GetValue(t)).AddListener(() => fail++);
        });
        Engine.Run(0.1f);
        target.tag = "Rock";
        Engine.Frame();
        // The camera at the origin faces the target at z = 10. Six successes in 0.1 s match six
        // frames. The one failure comes on the frame after the tag changes.
        Assert.Equal(6, success);
        Assert.Equal(1, fail);
    }

    [Fact]
    public void GenericSpawnerSpawnsOneNamedKinematicInstanceAndRespawnsIt()
    {
        var tank = Engine.Prefab("Tank", g => { g.AddComponent<Rigidbody>(); g.AddComponent<LifeTime>(); });
        var spawner = Make<GenericSpawner>(s => { s.spawnables = new[] { tank }; s.respawnable = true; });
        Engine.Run(1.1f);
        var spawned = spawner.transform.GetChild(0).gameObject;
        // The spawned clone is expected to be named "Tiger I", to be kinematic and to have its
        // LifeTime removed.
        Assert.Equal("Tiger I", spawned.name);
        Assert.True(spawned.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(spawned.GetComponent<LifeTime>());
        // Once the clone is destroyed, respawnable brings back exactly one child within 1.1 s, and
        // it is a different object.
        Object.Destroy(spawned);
        Engine.Run(1.1f);
        Assert.Equal(1, spawner.transform.childCount);
        Assert.True(spawner.transform.GetChild(0).gameObject != spawned);
    }

    [Fact]
    public void AdvancedSpawnerRollsEachEntryPopsItAndTurnsOff()
    {
        var crate = Engine.Prefab("Crate", g => g.AddComponent<Rigidbody>());
        var never = Engine.Prefab("Never");
        var spawner = Make<AdvancedSpawner>(s =>
        {
            // The spawner is turned 90° about y, yet the clone must still have identity rotation,
            // height 1 and upward velocity. Everything happens during Make, with no frame run.
            s.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            s.spawnableObjects = new List<AdvancedSpawner.SpawnableObject>
            {
                new AdvancedSpawner.SpawnableObject { objectToSpawn = crate, spawnChance = 1f },
                new AdvancedSpawner.SpawnableObject { objectToSpawn = never, spawnChance = 0f },
            };
        });
        var spawned = GameObject.Find("Crate(Clone)");
        Assert.Null(GameObject.Find("Never(Clone)"));
        Assert.Equal(1f, spawned.transform.position.y);
        Assert.Equal(Quaternion.identity, spawned.transform.rotation);
        Assert.True(spawned.GetComponent<Rigidbody>().velocity.y > 0f);
        Assert.False(spawner.enabled);
    }

    [Fact]
    public void WaypointHidesItsRenderer()
    {
        var waypoint = Make<Waypoint>(w => w.gameObject.AddComponent<Renderer>());
        Engine.Frame();
        Assert.False(waypoint.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void ReverseNormalsTurnsItsOwnMeshInsideOut()
    {
        // The shared mesh has three up normals and winding 0, 1, 2. After a frame, filter.mesh
        // must show down normals and winding 1, 0, 2, while the shared mesh keeps its up normals.
        var shared = new Mesh { normals = new[] { Vector3.up, Vector3.up, Vector3.up } };
        shared.SetTriangles(new[] { 0, 1, 2 }, 0);
        var filter = Make<ReverseNormals>(r => r.GetComponent<MeshFilter>().sharedMesh = shared).GetComponent<MeshFilter>();
        Engine.Frame();
        Assert.Equal(Vector3.down, filter.mesh.normals[0]);
        Assert.Equal(new[] { 1, 0, 2 }, filter.mesh.GetTriangles(0));
        Assert.Equal(Vector3.up, shared.normals[0]);
    }

    [Fact]
    public void WakeUVsStepThroughTheSheetOnItsOwnMaterial()
    {
        var shared = Mat();
        var renderer = Make<AnimatedTextureWakeUVs>(a =>
        {
            // A sheet of 4 by 2 gives each cell a scale of (0.25, 0.5). After 0.55 s the offset is
            // (0.25, 0), the second cell, set on the renderer's own material and not on the shared
            // one.
            a._uvTieX = 4; a._uvTieY = 2;
            a.gameObject.AddComponent<Renderer>().sharedMaterial = shared;
        }).GetComponent<Renderer>();
        Engine.Run(0.55f);
        Assert.Equal(new Vector2(0.25f, 0f), renderer.material.GetTextureOffset("_MainTex"));
        Assert.Equal(new Vector2(0.25f, 0.5f), renderer.material.GetTextureScale("_MainTex"));
        Assert.Equal(Vector2.zero, shared.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void EmissionFadesAlongTheCurveThenTheObjectGoes()
    {
        var mat = Mat();
        mat.SetColor("_EmissionColor", Color.white);
        var fader = Make<EmissionFader>(f =>
        {
            f.gameObject.AddComponent<Renderer>().sharedMaterial = mat;
            f.fadeDelay = 0.5f; f.fadeDuration = 1f; f.disableAfterFade = true;
            // The curve falls from 1 to 0 in a straight line. Starting the fade with a 0.5 s
            // delay, 1 s later it is halfway, so emission is 0.5. At 1.6 s it has passed the 1.5 s
            // end and the object is switched off.
            f.fadeCurve = new AnimationCurve(new Keyframe(0f, 1f, -1f, -1f), new Keyframe(1f, 0f, -1f, -1f));
        });
        Engine.Frame();
        fader.TriggerFade();
        Engine.Run(1f);
        var material = fader.GetComponent<Renderer>().material;
        Assert.Equal(0.5f, material.GetColor("_EmissionColor").r, 1);
        Assert.Equal(MaterialGlobalIlluminationFlags.RealtimeEmissive, material.globalIlluminationFlags);
        Engine.Run(0.6f);
        Assert.False(fader.gameObject.activeSelf);
    }

    [Fact]
    public void LightFadesOutAfterItsDelay()
    {
        var light = new GameObject("Flash").AddComponent<Light>();
        // With no other settings, the light is expected at about 0.5 intensity after 1 s and at 0
        // after 2 s.
        Make<csLightControl>(c => c._lihgt = light);
        Engine.Run(1f);
        Assert.Equal(0.5f, light.intensity, 1);
        Engine.Run(1f);
        Assert.Equal(0f, light.intensity);
    }

    [Fact]
    public void FpsLabelShowsTheFramesOfTheLastSecond()
    {
        Make<ExplosionsFPS>();
        Engine.Run(1.1f);
        Assert.Single(GUI.labels);
        // The label is expected to hold a five-character prefix followed by the count: 60 or 61
        // frames in the last second.
        Assert.InRange(int.Parse(GUI.labels[0].Substring(5)), 60, 61);
    }

    [Fact]
    public void MultiDisplayActivatesTheSecondMonitor()
    {
        // Two displays are set up, and after one frame both must be active.
        Display.displays = new[] { new Display(), new Display() };
        Make<MultiDisplay>();
        Engine.Frame();
        Assert.True(Display.displays[0].active && Display.displays[1].active);
    }

    [Fact]
    public void ResourceManagerLoadsEveryAssetUnderItsPaths()
    {
        Object a = Mat(), b = Mat(), other = Mat();
        Resources.Add("Levels/Reef", a);
        Resources.Add("Levels/Deep/Trench", b);
        Resources.Add("Music/Theme", other);
        // "Levels" must pick up the nested "Levels/Deep/Trench" as well as "Levels/Reef", but not
        // "Music/Theme".
        var loaded = Make<ResourceManager>().LoadResources(new List<string> { "Levels" });
        Assert.Equal(new[] { a, b }, loaded);
    }

    [Fact]
    public void RemoveOnPlatformHidesOrDestroysTheObject()
    {
        var hidden = Make<RemoveOnPlatform>(r => r.removeOnStandalone = true);
        var gone = Make<RemoveOnPlatform>(r => { r.removeOnStandalone = true; r.destroyInsteadOfDeactivate = true; });
        Engine.Frame();
        Assert.False(hidden.gameObject.activeSelf);
        // A destroyed component compares equal to null through Unity's overloaded equality, which
        // is how the destroy path is seen.
        Assert.True(gone == null);
    }

    [Fact]
    public void FogIsOffOnlyWhileThisCameraRenders()
    {
        // Fog is on globally. The probe must see it off during its own camera's render, and the
        // global flag must be back on afterwards.
        RenderSettings.fog = true;
        var probe = Make<FogProbe>(p => { p.gameObject.AddComponent<Camera>(); p.gameObject.AddComponent<DisableFogOnRender>(); });
        Engine.Frame();
        Assert.False(probe.fogInRender);
        Assert.True(RenderSettings.fog);
    }
}

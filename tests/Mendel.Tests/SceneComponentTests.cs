/*
 * Covers single scene components, each driven by Engine.Step, a drawn gizmo pass or a scene load
 * with a chosen time step: spinning, hue cycling into materials, ring mesh generation, orbiting a
 * target, dropping plants onto one ground layer, LOD setup, gizmo drawing and reloading a scene on
 * a key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneComponentTests : GameTest
{
    [Fact]
    public void AxialSpinTurnsBySpeedTimesDeltaTimeFromTheFirstStep()
    {
        var spin = new GameObject("Rings").AddComponent<AxialSpin>();
        spin.Speed = new Vector3(0, 90, 0);
        Assert.Equal(0f, spin.transform.eulerAngles.y, 3);
        // Turning at 90 degrees per second for 0.5 seconds gives 45 degrees, so rotation counts
        // from the very first step.
        Engine.Step(.5f);
        Assert.Equal(45f, spin.transform.eulerAngles.y, 2);
        Engine.Step(.5f);
        Assert.Equal(90f, spin.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void EnvironmentColorerCyclesTheHueIntoTheMaterials()
    {
        MeshRenderer R(string name) => new GameObject(name).AddComponent<MeshRenderer>();
        Color Get(MeshRenderer r, string name) => r.material.GetColor(name);
        var c = new GameObject("Environment").AddComponent<EnvironmentColorer>();
        c.Sky = R("Sky");
        c.Ocean = R("Ocean");
        c.AsteroidRings = new[] { R("Ring") };
        c.CycleTime = 1;
        c.PrimaryColor = new HSVColor(0, 1, 1);
        c.AnalogousOffset = .25f;
        c.ComplementaryOffset = .5f;
        c.AsteroidSaturation = 1;
        c.OceanSaturation = .5f;
        // A quarter of the 1-second cycle moves the primary hue from 0 to 0.25, giving (0.5,1,0);
        // the horizon adds the 0.25 analogous offset to reach hue 0.5; the ring primary adds the
        // 0.5 complementary offset to reach hue 0.75; the ring secondary wraps 0.75+0.25 back to
        // 0; the ocean uses hue 0.25 at saturation 0.5.
        Engine.Step(.25f);
        Assert.True(Get(c.Sky, "_PeakColor") == new Color(.5f, 1, 0));
        Assert.True(Get(c.Sky, "_HorizonColor") == new Color(0, 1, 1));
        Assert.True(Get(c.AsteroidRings[0], "_PrimaryColor") == new Color(.5f, 0, 1));
        Assert.True(Get(c.AsteroidRings[0], "_SecondaryColor") == new Color(1, 0, 0));
        Assert.True(Get(c.Ocean, "_PeakColor") == new Color(.75f, 1, .5f));
        Engine.Step(.25f);
        // At half the cycle the sky's peak colour has hue 0.5.
        Assert.True(Get(c.Sky, "_PeakColor") == new Color(0, 1, 1));
        // One more full second completes a cycle and returns the same colour.
        for (int i = 0; i < 4; i++) Engine.Step(.25f);
        Assert.True(Get(c.Sky, "_PeakColor") == new Color(0, 1, 1));
    }

    [Fact]
    public void RingGeneratorBuildsAsteroidsAroundItsRadius()
    {
        var go = new GameObject("Rings");
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        var ring = go.AddComponent<RingGenerator>();
        ring.DimensionRange = new Vector2(.5f, 1);
        ring.Spacing = new Vector2(20, 40);
        ring.Radius = 50;
        ring.Scale = .3f;
        ring.Distortion = .2f;
        Engine.Step(Frame);
        var mesh = go.GetComponent<MeshFilter>().sharedMesh;
        // Each asteroid has 12 vertices that are not shared between triangles, so the index count
        // equals the vertex count.
        Assert.Equal(0, mesh.vertexCount % 12);
        Assert.InRange(mesh.vertexCount / 12, 20, 41);
        Assert.Equal(mesh.vertexCount, mesh.triangles.Length);
        // Every vertex must lie within 2 units of the 50-unit radius.
        Assert.All(mesh.vertices, v => Assert.InRange(v.magnitude, 48f, 52f));
        Assert.Equal(50f, go.GetComponent<MeshRenderer>().material.GetFloat("_Radius"));
    }

    [Fact]
    public void OrbitTransformCirclesItsTargetAndIsThePlayer()
    {
        var target = new GameObject("Island").transform;
        var orbit = new GameObject("Camera").AddComponent<OrbitTransform>();
        orbit.Target = target;
        orbit.Height = 10;
        orbit.Radius = 20;
        orbit.DegreesPerSecond = 90;
        // Adding the component registers its transform as the player transform.
        Assert.Same(orbit.transform, Services.PlayerTransform);
        // At 90 degrees per second for 1 second, the camera is expected at (20,10,0), facing the
        // target.
        Engine.Step(1);
        var p = orbit.transform.position;
        Assert.Equal(20f, p.x, 3);
        Assert.Equal(10f, p.y, 3);
        Assert.Equal(0f, p.z, 3);
        Assert.Equal(1f, Vector3.Dot(orbit.transform.forward, (target.position - p).normalized), 3);
    }

    [Fact]
    public void ProjectChildrenAgainstLayerDropsPlantsOnItsLayerOnly()
    {
        void Ground(float x, float top, int layer)
        {
            var box = new GameObject("Ground").AddComponent<BoxCollider>();
            box.transform.position = new Vector3(x, top - .5f, 0);
            box.size = new Vector3(10, 1, 10);
            box.gameObject.layer = layer;
        }
        // The layer-8 ground has its top at y=0 under x=-5, and the layer-9 ground has its top at
        // y=2 under x=5.
        Ground(-5, 0, 8);
        Ground(5, 2, 9);
        var projector = new GameObject("Populator").AddComponent<ProjectChildrenAgainstLayer>();
        // The mask holds only bit 8, so the plant over layer 9 stays at y=5 while the plant over
        // layer 8 drops to y=0.
        projector.Layer = 1 << 8;
        Transform Plant(float x)
        {
            var go = new GameObject("Plant");
            go.transform.parent = projector.transform;
            go.transform.position = new Vector3(x, 5, 0);
            go.AddComponent<PlantEventSystem>();
            go.AddComponent<GeneManager>();
            return go.transform;
        }
        var onLayer = Plant(-5);
        var offLayer = Plant(5);
        Engine.Step(Frame);
        Assert.Equal(0f, onLayer.position.y, 3);
        Assert.Equal(5f, offLayer.position.y, 3);
    }

    [Fact]
    public void SetLODGivesOneLevelWithTheRenderer()
    {
        var go = new GameObject("Rock");
        var renderer = go.AddComponent<MeshRenderer>();
        go.AddComponent<LODGroup>();
        go.AddComponent<SetLOD>();
        Engine.Step(Frame);
        // A single LOD at a transition height of 0.2 is expected, holding only the object's own
        // renderer.
        var lod = Assert.Single(go.GetComponent<LODGroup>().GetLODs());
        Assert.Equal(.2f, lod.screenRelativeTransitionHeight);
        Assert.Same(renderer, Assert.Single(lod.renderers));
    }

    [Fact]
    public void PositionIndicatorGizmoDrawsItsSphere()
    {
        var gizmo = new GameObject("Marker").AddComponent<PositionIndicatorGizmo>();
        gizmo.transform.position = new Vector3(1, 2, 3);
        gizmo.radius = .5f;
        gizmo.color = Color.blue;
        // The sphere list is cleared first, so only this gizmo's sphere is recorded.
        Gizmos.Spheres.Clear();
        Engine.DrawGizmos();
        Assert.Equal((new Vector3(1, 2, 3), .5f, Color.blue), Assert.Single(Gizmos.Spheres));
    }

    [Fact]
    public void ForceReloadScriptReloadsItsSceneOnKeyDown()
    {
        int loads = 0;
        ForceReloadScript first = null;
        Engine.RegisterScene("Island", () =>
        {
            loads++;
            var reload = new GameObject("Reload").AddComponent<ForceReloadScript>();
            reload.SceneName = "Island";
            reload.TriggerKey = KeyCode.R;
            // Keeps the component from the first load; after the reload it compares equal to null
            // because it has been destroyed.
            first ??= reload;
        });
        SceneManager.LoadScene("Island");
        Run(.5f);
        Assert.Equal(1, loads);
        // Holding R for 0.5 seconds causes exactly one reload, so the reload fires on key down and
        // not on every held frame.
        Engine.Hold(KeyCode.R);
        Run(.5f);
        Assert.Equal(2, loads);
        Assert.True(first == null);
    }
}

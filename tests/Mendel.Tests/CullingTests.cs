/*
 * Checks that new plants take the culling settings of the render zone they stand in and are
 * counted. It also checks that a fully grown plant's renderers switch off beyond its cull distance
 * and back on when the camera returns.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CullingTests : GameTest
{
    static void Zone(float minX, float cull)
    {
        var go = new GameObject("Render Zones");
        // Fields are set while the object is inactive, and it is activated last.
        go.SetActive(false);
        var zones = go.AddComponent<PlantRenderZones>();
        zones.Min = new Vector3(minX, 0, -10);
        zones.Max = new Vector3(minX + 10, 0, 10);
        zones.SubdivisionsPerSide = 2;
        zones.CullPercent = cull;
        go.SetActive(true);
    }

    [Fact]
    public void NewPlantsJoinTheirZonesCullGroupAndAreCounted()
    {
        Zone(-10, 1);
        Zone(0, 0);
        var counter = new GameObject("Plant Counter").AddComponent<TMP_Text>();
        counter.gameObject.AddComponent<PlantCounter>();
        GrowKit.Populator(new Vector3(-3, 0, 6), new Vector3(3, 0, -6), new Vector3(30, 0, 0));
        var plants = GrowKit.NewGame().Select(p => p.GetComponent<DistanceRenderController>()).ToArray();

        // Plants at x -3, 3 and 30 fall in the CullPercent 1 zone, the CullPercent 0 zone and no
        // zone, giving false, true, true.
        Assert.Equal(new[] { false, true, true }, plants.Select(c => c.enabled));
        Assert.Equal("Plant count: 3", counter.text);
    }

    [Fact]
    public void BloomedPlantIsHiddenBeyondCullDistance()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>().transform;
        var populator = GrowKit.Populator(Vector3.zero);
        var plant = GrowKit.NewGame()[0];
        // A method group, so each call looks up the renderers afresh as the plant grows.
        var renderers = plant.GetComponentsInChildren<MeshRenderer>;
        var far = new Vector3(0, 0, plant.GetComponent<DistanceRenderController>().CullDistance + 1);

        camera.position = far;
        Engine.Step(Frame);
        Assert.All(renderers(), r => Assert.True(r.enabled));
        Assert.True(RunUntil(() => populator.AllDoneGrowing));

        Engine.Step(Frame);
        Assert.True(renderers().Length > 1);
        Assert.All(renderers(), r => Assert.False(r.enabled));
        camera.position = Vector3.zero;
        Engine.Step(Frame);
        Assert.All(renderers(), r => Assert.True(r.enabled));
    }
}

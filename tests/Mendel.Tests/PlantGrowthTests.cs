/*
 * GrowKit builds a populator holding inactive starting plants and raises a new game, collecting
 * every plant announced while it runs. The first test follows three plants through registration in
 * the seed vault, species naming, a stem mesh that matches a fresh build, bloom, and destruction
 * once done. The second test takes one grown plant and rebuilds, restyles, relocates, picks and
 * regrows its flowers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

static class GrowKit
{
    /// <summary>A populator with inactive starting plants, warm and cold by turns, as the island holds them.</summary>
    public static PopulationManager Populator(params Vector3[] spots)
    {
        var populator = new GameObject("Populator").AddComponent<PopulationManager>();
        populator.PlantPrefab = Scenes.PlantPrefab();
        // Plant i gets the number 100 + 7i, and plants at even indices are warm.
        for (int i = 0; i < spots.Length; i++) Scenes.StartingPlant(populator.transform, spots[i], 100 + i * 7, i % 2 == 0);
        return populator;
    }

    public static List<GameObject> NewGame()
    {
        // The listener is removed right after the raise, so only plants announced during the
        // NewGameEvent are collected.
        var born = new List<GameObject>();
        Events.EventDelegate<NewPlantEvent> add = e => born.Add(e.gameObject);
        Events.instance.AddListener(add);
        Events.instance.Raise(new NewGameEvent());
        Events.instance.RemoveListener(add);
        return born;
    }
}

public class PlantGrowthTests : GameTest
{
    [Fact]
    public void StartingPlantsGrowBloomAndFormSpecies()
    {
        var populator = GrowKit.Populator(new Vector3(-3, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, 3));
        var plants = Enumerable.Range(0, 3).Select(i => populator.transform.GetChild(i).gameObject).ToArray();
        // Plant 2 is set to be destroyed after growing, yet the test still expects its
        // DoneBloomingEvent to reach the listener.
        plants[2].GetComponent<GeneManager>().DestroyWhenDone = true;
        bool bloomed = false;
        plants[2].GetComponent<PlantEventSystem>().AddListener<DoneBloomingEvent>(e => bloomed = true);

        Assert.Equal(plants, GrowKit.NewGame());
        Assert.Equal(3, Services.SeedVault.Count);
        // A seed rebuilt from the plant's own gene creators must match vault entry 0 with a
        // similarity of 1 to 3 decimals.
        var own = new Seed(plants[0].GetComponents<IGeneCreator>().Select(c => c.Gene).ToArray());
        Assert.Equal(1f, Seed.CompareSeeds(own, Services.SeedVault.Get(0)), 3);
        var catalog = Services.SpeciesCatalog;
        var names = plants.Select(p => catalog.GetNameForIdentity(p.GetComponent<PlantInfo>().Identity, false)).ToArray();
        // Each plant is named after its species followed by its index.
        for (int i = 0; i < 3; i++) Assert.Equal(names[i] + " " + i, plants[i].name);
        // Plants 0 and 2, both warm, are expected to share a species, while cold plant 1 does not,
        // which leaves two catalog names.
        Assert.Equal(names[0], names[2]);
        Assert.NotEqual(names[0], names[1]);
        Assert.Equal(2, catalog.Names.Count);

        // Rebuilding the stem from vault seed 0, the plant's position and its procedural seed must
        // reproduce the plant's mesh vertices, and this also yields the flower spawn points.
        var stem = MeshConstruction.BuildStemMesh(Services.SeedVault.Get(0), plants[0].transform.position,
            plants[0].GetComponent<PlantInfo>().ProceduralSeed, out var spawns, out _);
        Assert.Equal(stem.vertices, plants[0].GetComponent<MeshFilter>().sharedMesh.vertices);
        Assert.False(populator.AllDoneGrowing);
        // A destroyed plant compares equal to null under Unity's object equality, which is what
        // ends this wait.
        Assert.True(RunUntil(() => populator.AllDoneGrowing && plants[2] == null));

        var flowers = plants[0].GetComponent<FlowerCreator>();
        Assert.True(flowers.FullyBloomed && plants[0].GetComponent<GeneManager>().GrowingOver && bloomed);
        Assert.NotEmpty(spawns);
        // The flowers sit at the spawn vertices, in the same order.
        Assert.Equal(spawns.Select(s => s.vertex), flowers.FlowerLocalPositions);
        Assert.All(plants[0].GetComponentsInChildren<PetalFlowerNode>(), n => Assert.Same(plants[0].transform, n.transform.parent));
        Assert.True(plants[1].GetComponent<FlowerCreator>().FlowerCount > 0);
        Assert.DoesNotContain(catalog.GetNameForIdentity(0, true), names);
    }

    [Fact]
    public void FlowersAreRebuiltRestyledPickedAndRegrown()
    {
        var populator = GrowKit.Populator(Vector3.zero);
        GrowKit.NewGame();
        Assert.True(RunUntil(() => populator.AllDoneGrowing));
        var plant = populator.transform.GetChild(0).gameObject;
        var creator = plant.GetComponent<FlowerCreator>();
        var nodes = plant.GetComponentsInChildren<PetalFlowerNode>();
        var meshes = nodes.Select(n => n.FlowerObj.GetComponent<MeshFilter>().sharedMesh).ToArray();
        // A material with a null shader serves as a marker whose identity Assert.Same can check on
        // each flower.
        var material = new Material((Shader)null);
        var events = plant.GetComponent<PlantEventSystem>();
        events.Raise(new ChangeFlowerMaterialEvent(material));
        events.Raise(new SwitchToAmbientEvent());
        // ClearNodes empties every node but keeps the node objects, so the same nodes can be
        // refilled below.
        creator.ClearNodes();
        Assert.All(nodes, n => Assert.True(n.Empty));
        // Adding flowers again (into the same nodes) wakes the bloomed creator.
        for (int i = 0; i < nodes.Length; i++)
            creator.AddFlower(meshes[i], new FlowerPosition(nodes[i].transform.localPosition, nodes[i].transform.localRotation, 1));
        Run(0.2f);
        Assert.Equal(nodes.Length, creator.FlowerCount);
        Assert.All(nodes, n => Assert.False(n.Empty));

        // Relocating rewrites each flower mesh's uv origin and moves each sway pivot to the new
        // point.
        creator.RelocateFlowerMeshes(new Vector3(1, 2, 3));
        foreach (var n in nodes)
        {
            Assert.Same(material, n.FlowerObj.GetComponent<MeshRenderer>().material);
            Assert.Equal(1f, n.Intensity);
            var mesh = n.FlowerObj.GetComponent<MeshFilter>().sharedMesh;
            Assert.All(mesh.uv, uv => Assert.Equal(new Vector2(1, 2), uv));
            Assert.All(mesh.uv2, uv => Assert.Equal(3f, uv.x));
            Assert.Equal(new Vector3(1, 2, 3), n.GetComponentInChildren<AmbientSway>().Pivot);
        }

        var node = nodes[0];
        // Picking returns a separate object with no parent, while the node keeps its own flower
        // shrunk below 0.1 scale and the creator stops counting as fully bloomed.
        var picked = creator.PickFlowerFromNode(node);
        Assert.Null(picked.transform.parent);
        Assert.NotSame(picked, node.FlowerObj);
        Assert.False(creator.FullyBloomed);
        Assert.True(node.FlowerObj.transform.localScale.x < 0.1f);
        // Once RegrowTime has passed, with a small margin, the node is available again at full
        // scale.
        Run(node.RegrowTime + 0.2f);
        Assert.True(node.Available);
        Assert.Equal(Vector3.one, node.FlowerObj.transform.localScale);
    }
}

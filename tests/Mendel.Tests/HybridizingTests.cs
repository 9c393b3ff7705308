/*
 * Drives hybridizing through the shared event bus and checks what it leaves in the seed vault and
 * among the populator's children. The first test grows two starting plants, raises one hybridize
 * event, then checks the hybrid's identity and position, checks that its genes come from its
 * parents, and checks that it grows and flowers in turn. The second test configures the automated
 * hybridizer while it is inactive, presses its key, and checks when hybrids appear, where they
 * stand and how many are allowed. Both tests build plants with GrowKit before raising the new
 * game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HybridizingTests : GameTest
{
    [Fact]
    public void HybridGrowsBetweenItsParentsFromTheirGenes()
    {
        var populator = GrowKit.Populator(new Vector3(-4, 0, 0), new Vector3(4, 0, 2));
        GrowKit.NewGame();
        Assert.True(RunUntil(() => populator.AllDoneGrowing));
        // The parents stand at (-4,0,0) and (4,0,2), so the hybrid is expected as the third child,
        // with identity 2, at their midpoint (0,0,1).
        Events.instance.Raise(new HybridizePlantsEvent(0, 1, new Vector3(-4, 0, 0), new Vector3(4, 0, 2), false));

        Assert.Equal(3, Services.SeedVault.Count);
        var hybrid = populator.transform.GetChild(2).gameObject;
        Assert.Equal(2, hybrid.GetComponent<PlantInfo>().Identity);
        Assert.Equal(new Vector3(0, 0, 1), hybrid.transform.position);
        Seed child = Services.SeedVault.Get(2), first = Services.SeedVault.Get(0), second = Services.SeedVault.Get(1);
        foreach (var type in first.Genes.Keys)
        {
            var values = child.Genes[type].GeneValues;
            // Only primitive fields are compared, and each one must equal the value held by one of
            // the two parents for the same gene type.
            foreach (var field in values.GetType().GetFields().Where(f => f.FieldType.IsPrimitive))
            {
                Assert.Contains(field.GetValue(values), new[] { field.GetValue(first.Genes[type].GeneValues), field.GetValue(second.Genes[type].GeneValues) });
            }
        }
        // The new hybrid restarts growth, so the populator is not done until the hybrid finishes
        // too.
        Assert.False(populator.AllDoneGrowing);
        Assert.True(RunUntil(() => populator.AllDoneGrowing));
        Assert.True(hybrid.GetComponent<GeneManager>().GrowingOver);
        Assert.True(hybrid.GetComponent<FlowerCreator>().FlowerCount > 0);
    }

    [Fact]
    public void AutomatedHybridizingSpawnsHybridsOfKnownPlantsOnItsKey()
    {
        var go = new GameObject("Hybridizer");
        // The component stays inactive while its fields are set, so it only starts once every
        // setting is in place.
        go.SetActive(false);
        var auto = go.AddComponent<AutomatedHybridizing>();
        auto.Interval = 1;
        auto.PerInterval = 5;
        auto.Increment = 4;
        auto.Key = KeyCode.H;
        auto.Maximum = 1;
        go.SetActive(true);
        // Running the hybridizer before any plants exist must log no errors.
        Assert.Equal("", Errors(() => Run(1.2f)));
        var populator = GrowKit.Populator(new Vector3(-4, 0, 0), new Vector3(4, 0, 0));
        GrowKit.NewGame();
        Run(2);
        Assert.Equal(2, Services.SeedVault.Count);

        Engine.Hold(KeyCode.H);
        Engine.Step(Frame);
        Engine.Release(KeyCode.H);
        Engine.Step(Frame);
        // The interval is 1 second, so the vault still holds 2 seeds at 0.6 seconds after the key
        // press and holds 4 by 1.0 seconds.
        Run(0.6f);
        Assert.Equal(2, Services.SeedVault.Count);
        Run(0.4f);
        // Each hybrid counts twice against the total: once as spawned, once as a new plant.
        Assert.Equal(4, Services.SeedVault.Count);
        Assert.Equal(4, populator.transform.childCount);
        for (int k = 2; k < 4; k++)
        {
            // Each new child k must stand at the midpoint of some pair of the children before it,
            // where a pair may repeat the same plant.
            var known = Enumerable.Range(0, k).Select(i => populator.transform.GetChild(i).position).ToList();
            Assert.Contains(known.SelectMany(a => known, (a, b) => (a + b) / 2), p => p == populator.transform.GetChild(k).position);
        }
        // Three more seconds add no seeds, so the Maximum setting of 1 stops further spawning.
        Run(3);
        Assert.Equal(4, Services.SeedVault.Count);
    }
}

/*
 * Exercises saving and loading of the island. SaveGame gathers scene state into an
 * IslandSerializer and writes it on a thread, which must be joined before anything is read back.
 * The first test round-trips seeds, species, plant infos, the player's pose, held flowers and the
 * held plant, and then checks what ClearSave removes. The second test drives IslandSerializer
 * directly to check how many files are kept, how loading falls back past broken newer files, and
 * how a failed write is logged.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Builds the set of player components that SaveGame reads the pose, inventory and held plant
    /// from.
    /// </summary>
    internal static GameObject Player()
    {
        var player = new GameObject("Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<FlowerInventory>();
        player.AddComponent<UprootBehaviour>();
        player.AddComponent<UprootInteractionState>();
        return player;
    }

    /// <summary>
    /// Save files are named IslandSave_&lt;n&gt;.xml, and the tests below rely on n to order them.
    /// </summary>
    string Save(long n) => Path.Combine(Application.persistentDataPath, "IslandSave_" + n + ".xml");

    [Fact]
    public void SaveGameWritesTheIslandAndLoadGameReadsItBack()
    {
        var populator = new GameObject("Populator").transform;
        Scenes.StartingPlant(populator, new Vector3(2, 0, 0), 100, true).SetActive(true);
        // The second plant is the one the player holds, so heldPlant.id is expected to be 1.
        var held = Scenes.StartingPlant(populator, new Vector3(-2, 0, 1), 200, false);
        held.SetActive(true);
        Services.SpeciesCatalog.SetNameForIdentities("Rosa", new[] { 0 });
        Services.SpeciesCatalog.SetNameForIdentities("Viola", new[] { 1 });
        var player = Player();
        player.transform.position = new Vector3(1, 2, 3);
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        player.GetComponent<FlowerInventory>().AddFlowersFromIDs(new[] { 1, 0, 1 });
        player.GetComponent<UprootBehaviour>().HoldPlant(held, new Vector3(0, 1, 2), Quaternion.Euler(0, 30, 0));

        Services.SaveLoad.SaveGame(out Thread thread);
        // Joining first ensures the file is fully written before LoadGame reads it.
        thread.Join();
        Assert.True(Services.SaveLoad.LoadGame(out IslandSerializer island));

        Assert.Equal(2, island.seeds.Length);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(4, island.seeds[i].genes.Length);
            // Each stored seed has four genes and must match its vault entry exactly.
            Assert.Equal(1f, Seed.CompareSeeds(Services.SeedVault.Get(i), new Seed(island.seeds[i].genes)));
        }
        Assert.Equal(new[] { "Rosa", "Viola" }, island.species.Select(s => s.name));
        Assert.Equal(new[] { 1 }, island.species[1].identities);
        Assert.Equal(Services.PlantInfoCatalog.Infos.Values.OrderBy(p => p.Identity), island.infos.OrderBy(p => p.Identity));
        Assert.Equal(new Vector3(1, 2, 3), island.player.position);
        // Only the y Euler angle is checked, to 3 decimals, because it passes through a
        // quaternion.
        Assert.Equal(90, island.player.rotation.y, 3);
        Assert.Equal(new[] { 1, 0, 1 }, island.HeldFlowers);
        Assert.Equal(1, island.heldPlant.id);
        Assert.Equal(new Vector3(0, 1, 2), island.heldPlant.position);
        Assert.Equal(30, island.heldPlant.rotation.y, 3);
        Assert.InRange((System.DateTime.Now - island.saveInfo.Date).TotalMinutes, 0, 1);

        // A file that is not a save must survive ClearSave, which shows that only save files are
        // deleted.
        File.WriteAllText(Path.Combine(SaveFolder, "notes.xml"), "");
        Services.SaveLoad.ClearSave();
        Assert.False(Services.SaveLoad.LoadGame(out island));
        Assert.Equal(new[] { "notes.xml" }, Directory.GetFiles(SaveFolder).Select(Path.GetFileName));
    }

    [Fact]
    public void SerializerKeepsThreeNewestAndLoadsNewestValid()
    {
        // Four old saves numbered 1 to 4 hold invalid content; after one new save, only three
        // files remain: 3, 4 and the new one with an eleven-digit number.
        for (int n = 1; n <= 4; n++) File.WriteAllText(Save(n), "old");
        var island = new IslandSerializer
        {
            player = new PlayerXmlStruct { position = new Vector3(1, 0, 0) },
            seeds = new[] { new SeedXmlStruct { genes = new IGene[] { new StemColorHybridGene(Color.red, Color.blue) } } },
            species = new SpeciesXmlStruct[0],
            infos = new PlantInfoStruct[0]
        };
        island.Save(SaveFolder, out Thread thread);
        thread.Join();

        // Ordering by name length and then by name puts the short numbered files first and the
        // eleven-digit file last.
        var files = Directory.GetFiles(SaveFolder).Select(Path.GetFileName).OrderBy(f => f.Length).ThenBy(f => f).ToArray();
        Assert.Equal(3, files.Length);
        Assert.Equal(new[] { "IslandSave_3.xml", "IslandSave_4.xml" }, files.Take(2));
        Assert.Matches(@"^IslandSave_\d{11}\.xml$", files[2]);

        var xml = File.ReadAllText(Path.Combine(SaveFolder, files[2]));
        // This file has an eight-digit number, below the real save's, and the test expects Load to
        // still return the real save with x=1.
        File.WriteAllText(Save(99999997), xml.Replace("<x>1</x>", "<x>9</x>"));
        Assert.True(IslandSerializer.Load(SaveFolder, out island));
        Assert.Equal(1, island.player.position.x);

        // The three highest-numbered files are, from newest down, a half file, a copy with
        // StemValues removed, and a valid copy with x=9; Load is expected to skip the first two
        // and return the third.
        File.WriteAllText(Save(99999999997), xml.Replace("<x>1</x>", "<x>9</x>"));
        File.WriteAllText(Save(99999999998), Regex.Replace(xml, "<StemValues>.*</StemValues>", "", RegexOptions.Singleline));
        File.WriteAllText(Save(99999999999), xml.Substring(0, xml.Length / 2));
        Assert.True(IslandSerializer.Load(SaveFolder, out island));
        Assert.Equal(9, island.player.position.x);
        Assert.Single(island.seeds[0].genes);

        var missing = Path.Combine(SaveFolder, "missing");
        // The write fails on the thread against the missing folder, and the logged error must name
        // DirectoryNotFoundException.
        Assert.Contains("DirectoryNotFoundException", Errors(() => { island.Save(missing, out Thread failed); failed.Join(); }));
    }
}

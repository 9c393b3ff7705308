/*
 * Boots the game from the Boot scene and checks what GameLoader does with and without a save.
 * Without one, or when told to, it starts a new game and loads Intro. With a save it loads Island
 * and restores the player, the held plant, seeds, species and plant infos, plus hybrid seeds for
 * the hours since the save's date. Boot starts a fresh session, registers all scenes and returns
 * the loader after one frame. Write backdates a save and waits for its thread, NewGameSave plays
 * into a new game, changes the player and saves, and Hybrids counts the vault's seeds beyond the
 * saved ones.
 */
using DateTime = System.DateTime;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    static string Loaded() => string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

    static GameLoader Boot()
    {
        // The engine and services are replaced, and the tests rely on a save written earlier still
        // being found by the next boot.
        NewSession();
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Boot);
        Engine.Step(Frame);
        return Object.FindObjectOfType<GameLoader>();
    }

    static void Write(IslandSerializer island, double hoursAgo)
    {
        Services.SaveLoad.ClearSave();
        // A hoursAgo of 2.5 dates the save two and a half hours back; Hybrids uses 100.
        island.saveInfo.Date = DateTime.Now.AddHours(-hoursAgo);
        island.Save(Application.persistentDataPath, out Thread thread);
        thread.Join();
    }

    static IslandSerializer NewGameSave()
    {
        Boot();
        // The new game counts as running once the intro's Animator has received a trigger.
        Assert.True(RunUntil(() => Object.FindObjectOfType<IntroControl>()?.GetComponent<Animator>().Triggers.Count > 0));
        var player = Object.FindObjectOfType<CharacterController>();
        player.transform.position = new Vector3(5, 2, 7);
        player.transform.rotation = Quaternion.Euler(0, 45, 0);
        player.GetComponent<FlowerInventory>().AddFlowersFromIDs(new[] { 2, 3 });
        var held = GameObject.Find("Populator").GetComponentsInChildren<GeneManager>().First(p => p.GetComponent<PlantInfo>().Identity == 1);
        player.GetComponent<UprootBehaviour>().HoldPlant(held.gameObject, new Vector3(0, 1, 0.5f), Quaternion.identity);
        Services.SaveLoad.SaveGame(out Thread thread);
        thread.Join();
        Assert.True(Services.SaveLoad.LoadGame(out IslandSerializer island));
        Assert.True(island.species.Length > 1);
        return island;
    }

    static int Hybrids(IslandSerializer island, double hoursAgo)
    {
        Write(island, hoursAgo);
        Boot();
        bool started = false;
        Events.instance.AddListener<PlayerStartedEvent>(e => started = true);
        Assert.True(RunUntil(() => started));
        return Services.SeedVault.Count - island.seeds.Length;
    }

    [Fact]
    public void NewGameWithoutSaveOnEscapeOrWhenAlwaysNew()
    {
        Boot();
        Assert.True(RunUntil(() => Loaded().StartsWith("Intro"), 2));

        Write(new IslandSerializer { seeds = new SeedXmlStruct[0], species = new SpeciesXmlStruct[0], infos = new PlantInfoStruct[0] }, 1);
        Assert.True(Services.SaveLoad.LoadGame(out _));
        Boot();
        Run(0.8f);
        Engine.Hold(KeyCode.Escape);
        // With a save present, holding Escape after 0.8 s must bring up Intro within 0.1 s instead
        // of the island.
        Assert.True(RunUntil(() => Loaded().StartsWith("Intro"), 0.1f));

        Boot().AlwaysNewGame = true;
        Assert.True(RunUntil(() => Loaded().StartsWith("Intro"), 2));
    }

    [Fact]
    public void SaveLoadsTheIslandWithHybridsForTheHoursAway()
    {
        var island = NewGameSave();
        Write(island, 2.5);
        var loader = Boot();
        int started = 0;
        bool hidden = false;
        Events.instance.AddListener<PlayerStartedEvent>(e => { started++; hidden = !loader.Loading.Visible; });
        Assert.True(RunUntil(() => started > 0));
        Engine.Step(Frame);

        Assert.Equal("Island", Loaded());
        Assert.Equal(1, started);
        Assert.True(hidden);
        Assert.Equal(island.species.Select(s => s.name), Services.SpeciesCatalog.Names.Take(island.species.Length));
        // Eight seeds after 2.5 hours away, whereas 100 hours adds four beyond the saved seeds and
        // a single species adds none.
        Assert.Equal(8, Services.SeedVault.Count);
        Assert.Equal(1f, Seed.CompareSeeds(Services.SeedVault.Get(5), new Seed(island.seeds[5].genes)));
        Assert.Equal(island.infos[4], Services.PlantInfoCatalog.Infos[4]);
        Assert.Equal(8, Services.PlantInfoCatalog.Infos.Count);

        var player = Object.FindObjectOfType<CharacterController>().transform;
        Assert.Equal(new Vector3(5, 2, 7), player.position);
        Assert.Equal(45, player.eulerAngles.y, 3);
        player.GetComponent<FlowerInventory>().IDsInSlots(out int[] ids);
        Assert.Equal(new[] { 2, 3 }, ids);
        var held = player.GetComponent<UprootInteractionState>().HeldPlant;
        Assert.Equal(1, held.GetComponent<PlantInfo>().Identity);
        Assert.Equal(player, held.transform.parent);
        Assert.Equal(new Vector3(0, 1, 0.5f), held.transform.localPosition);
        // The held plant is parented to the player, not the populator, so it is appended; together
        // they must hold identities 0 to 7 once each.
        var plants = GameObject.Find("Populator").GetComponentsInChildren<GeneManager>().Append(held.GetComponent<GeneManager>());
        Assert.Equal(Enumerable.Range(0, 8), plants.Select(p => p.GetComponent<PlantInfo>().Identity).OrderBy(i => i));
        Assert.All(plants, p => Assert.True(p.GrowingOver));

        Assert.Equal(4, Hybrids(island, 100));
        island.species = island.species.Take(1).ToArray();
        Assert.Equal(0, Hybrids(island, 100));
    }
}

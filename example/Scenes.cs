/*
 * Builds each scene of the game in code and registers each builder under its scene name. The boot
 * scene holds a game loader that names the intro and island scenes as its next steps. The intro
 * wires up music, text lines and the player's descent. The island adds ground, the player, wind,
 * autosave, a plant counter, render zones, a quit menu and a populator with six starting plants.
 * Plant and flower-node templates come from Engine.Prefab and are filled in by the helpers here.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The game's scenes as the .unity files would hold them, built from code for the engine stand-in.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are used both to register the builders and in the loader and intro fields that
    /// name the next scene.
    /// </summary>
    public const string Boot = "Boot";
    public const string Intro = "Intro";
    public const string Island = "Island";

    public static void RegisterAll()
    {
        Engine.RegisterScene(Boot, BuildBoot);
        Engine.RegisterScene(Intro, BuildIntro);
        Engine.RegisterScene(Island, BuildIsland);
    }

    /// <summary>
    /// Makes a new object with the given name, parents it if a parent is given, and returns the
    /// component of type T added to it; the object itself is reached through the component's
    /// gameObject.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static void BuildBoot()
    {
        var canvas = new GameObject("Loading Canvas");
        // Only the camera's object is kept, because the loader takes GameObjects rather than
        // components.
        var camera = Add<Camera>("Boot Camera").gameObject;
        var loader = Add<GameLoader>("Game Loader");
        loader.StartingSceneName = Intro;
        loader.GameSceneName = Island;
        loader.LoadingCanvasObject = canvas;
        loader.CameraObject = camera;
        // The loading display is a child of the canvas, so the canvas object handed to the loader
        // carries it.
        loader.Loading = Add<LoadingDisplay>("Loading", canvas.transform);
        loader.HoursPerNewPlant = 1;
        loader.MaximumNewPlants = 4;
    }

    static void BuildIntro()
    {
        var intro = Add<IntroControl>("Intro");
        intro.gameObject.AddComponent<Animator>();
        intro.MusicSource = intro.gameObject.AddComponent<AudioSource>();
        // A 120-second stereo clip: 44100 × 120 samples per channel at 44100 Hz, created without
        // streaming.
        intro.MusicSource.clip = AudioClip.Create("Music", 44100 * 120, 2, 44100, false);
        intro.Loading = Add<LoadingDisplay>("Loading");
        intro.IntroText = Add<DisplayTextSequenceScript>("Intro Text");
        intro.IntroText.Text = intro.IntroText.gameObject.AddComponent<TMP_Text>();
        // With TimePerLine 1.5, the two lines take 3 s in all before the sequence reports Done.
        intro.IntroText.Lines = new[] { "An island drifts among the rings.", "Its flowers remember their parents." };
        intro.IntroText.TimePerLine = 1.5f;
        intro.PlayerDescent = Add<ControlPlayerDescentScript>("Descent");
        intro.PlayerDescent.DescentTime = 3;
        intro.SceneName = Island;
    }

    static void BuildIsland()
    {
        // A 200 by 200 box one unit thick whose center sits half a unit down, so its top face is
        // at y = 0.
        var ground = Add<BoxCollider>("Ground");
        ground.size = new Vector3(200, 1, 200);
        ground.center = new Vector3(0, -0.5f, 0);

        var player = Add<CharacterController>("Player");
        // The player starts 30 units above the ground's top face, which the descent's downward
        // raycast then finds.
        player.transform.position = new Vector3(0, 30, -12);
        player.gameObject.AddComponent<FlowerInventory>();
        player.gameObject.AddComponent<UprootBehaviour>();
        player.gameObject.AddComponent<UprootInteractionState>();
        Add<Camera>("Player Camera", player.transform);

        Add<WindControl>("Wind").NoiseTextureWidth = 32;
        var saver = Add<AutoSaver>("Auto Saver");
        saver.Interval = 20;
        saver.Message = "Saving...";
        saver.MiniumMessageTime = 1;
        saver.Key = KeyCode.F5;
        Add<TMP_Text>("Plant Counter").gameObject.AddComponent<PlantCounter>();
        var zones = Add<PlantRenderZones>("Render Zones");
        // The zones span 100 by 100 around the origin, which covers all six starting plants at
        // radius 4.
        zones.Min = new Vector3(-50, 0, -50);
        zones.Max = new Vector3(50, 0, 50);
        zones.SubdivisionsPerSide = 4;
        var quit = Add<SavingScreen>("Quit Menu");
        quit.MinimumTime = 1;
        Add<LoadingDisplay>("Saving Splash", quit.transform);

        var populator = Add<PopulationManager>("Populator");
        // The populator gets a single template from PlantPrefab; the starting plants are built
        // separately, each with its own genes.
        populator.PlantPrefab = PlantPrefab();
        for (int i = 0; i < 6; i++)
        {
            // Six plants sit 60 degrees apart on a circle of radius 4 around the origin; e.g. i =
            // 1 is at (2, 0, 3.46) with seed 107 and warm false. Even indices are warm, so warm
            // and cool plants alternate.
            float angle = i * 60 * Mathf.Deg2Rad;
            var position = new Vector3(Mathf.Cos(angle) * 4, 0, Mathf.Sin(angle) * 4);
            StartingPlant(populator.transform, position, 100 + i * 7, i % 2 == 0);
        }
    }

    /// <summary>
    /// A plant object with everything but its genes; the starting plants add gene creators.
    /// </summary>
    static GameObject Plant(GameObject plant)
    {
        plant.AddComponent<PlantEventSystem>();
        plant.AddComponent<PlantInfo>();
        plant.AddComponent<GeneManager>();
        plant.AddComponent<StemCreator>();
        var flowers = plant.AddComponent<FlowerCreator>();
        // Each call to Plant builds a fresh flower-node template, so no two plants share one.
        flowers.BloomTime = 2;
        flowers.flowerNodePrefab = FlowerNodePrefab();
        plant.AddComponent<ShaderController>();
        plant.AddComponent<MeshFilter>();
        plant.AddComponent<MeshRenderer>();
        // Plants farther than 60 units are culled by the distance controller.
        plant.AddComponent<DistanceRenderController>().CullDistance = 60;
        return plant;
    }

    public static GameObject PlantPrefab()
    {
        return Plant(Engine.Prefab("Plant"));
    }

    static GameObject FlowerNodePrefab()
    {
        var node = Engine.Prefab("Flower Node");
        node.AddComponent<PlantInfo>();
        var flowerPrefab = Engine.Prefab("Flower");
        flowerPrefab.AddComponent<MeshFilter>();
        flowerPrefab.AddComponent<MeshRenderer>();
        flowerPrefab.AddComponent<SphereCollider>();
        var petals = node.AddComponent<PetalFlowerNode>();
        petals.flowerPrefab = flowerPrefab;
        petals.RegrowTime = 2;
        petals.MinimumColliderRadius = 0.05f;
        // Sway is a plain child object, so its AmbientSway follows the node's transform.
        var sway = new GameObject("Sway");
        sway.transform.parent = node.transform;
        sway.AddComponent<AmbientSway>();
        return node;
    }

    /// <summary>
    /// An inactive plant of the island with seeded gene creators; it grows on a new game.
    /// Warm plants are short with few red petals, the others tall with many spiraled blue ones.
    /// </summary>
    public static GameObject StartingPlant(Transform populator, Vector3 position, int seed, bool warm)
    {
        var plant = new GameObject("Starting Plant");
        plant.transform.parent = populator;
        plant.transform.position = position;
        // The object is deactivated before Plant adds components, so none of them wakes before the
        // gene creators below are in place.
        plant.SetActive(false);
        Plant(plant);

        var stem = plant.AddComponent<StemGeneCreator>();
        // Each creator gets its own seed (seed, +1, +2, +3), so no two of a plant's creators share
        // one; e.g. seed 107 gives 107 to 110.
        stem.Seed = seed;
        stem.Values.LowerValues.MaxDepth = warm ? 6 : 10;
        stem.Values.UpperValues.MaxDepth = warm ? 8 : 12;
        stem.Values.UpperValues.BranchAngle = warm ? 15 : 30;
        var petals = plant.AddComponent<PetalGeneCreator>();
        petals.Seed = seed + 1;
        petals.Values.LowerValues.Count = warm ? 5 : 9;
        petals.Values.UpperValues.Count = warm ? 6 : 12;
        // One allele object is shared by both bounds, so the two ends agree.
        petals.Values.LowerValues.Spiraled = petals.Values.UpperValues.Spiraled = new Allele(warm ? -1 : 1);
        var stemColor = plant.AddComponent<StemColorGeneCreator>();
        stemColor.Seed = seed + 2;
        // Stem colors do not depend on warm; only their seed differs from plant to plant.
        stemColor.Values.LowerValues.BaseColor = new HSVColor(0.25f, 0.6f, 0.4f);
        stemColor.Values.LowerValues.TipColor = new HSVColor(0.3f, 0.5f, 0.6f);
        stemColor.Values.UpperValues.BaseColor = new HSVColor(0.4f, 0.8f, 0.5f);
        stemColor.Values.UpperValues.TipColor = new HSVColor(0.45f, 0.7f, 0.8f);
        var flowerColor = plant.AddComponent<FlowerColorGeneCreator>();
        flowerColor.Seed = seed + 3;
        // Warm flowers take hues 0 to 0.1 and cool ones 0.55 to 0.7; TipColor keeps the
        // FlowerColorGeneValues default.
        flowerColor.Values.LowerValues.BaseColor = warm ? new HSVColor(0f, 0.7f, 0.9f) : new HSVColor(0.55f, 0.6f, 0.7f);
        flowerColor.Values.UpperValues.BaseColor = warm ? new HSVColor(0.1f, 0.9f, 1f) : new HSVColor(0.7f, 0.9f, 1f);
        // Gradient is fixed the same way as Spiraled above.
        flowerColor.Values.LowerValues.Gradient = flowerColor.Values.UpperValues.Gradient = new Allele(warm ? -1 : 1);
        return plant;
    }
}

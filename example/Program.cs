/*
 * Runs one game session from the console: it picks and creates a save folder, registers the
 * scenes, loads the boot scene, then steps the engine by a fixed time each frame. Event listeners
 * record each new plant and the moment the player starts. Each frame the loop logs scene changes
 * and finished plants, drives the intro itself once its animator is told to begin, and quits
 * through the saving screen once a set time of play has passed. The exit code is 0 only if a quit
 * was called before the frame limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part for the game's scripts. It registers the scenes, loads the boot
/// scene and runs frames, and quits through the island's saving screen when the session is over.
/// </summary>
public static class Program
{
    const float FrameTime = 1 / 30f;
    const float SessionSeconds = 25;
    /// <summary>
    /// This is 9000 frames; at FrameTime each, that is 300 s in all, the hard cap if no quit comes.
    /// </summary>
    const int MaximumFrames = 30 * 300;

    public static int Main(string[] args)
    {
        // The first argument wins over the environment variable; if both are missing or empty, the
        // folder under the user's profile is used.
        string saves = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("MENDEL_SAVE_DIR");
        if (string.IsNullOrEmpty(saves))
        {
            saves = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mendel", "saves");
        }
        Directory.CreateDirectory(saves);
        Application.persistentDataPath = saves;
        Console.WriteLine("Save folder: " + saves);

        Scenes.RegisterAll();
        var growing = new List<GeneManager>();
        // Every plant raised by a NewPlantEvent is tracked until its growth is over; see the frame
        // loop below.
        Events.instance.AddListener<NewPlantEvent>(e => growing.Add(e.gameObject.GetComponent<GeneManager>()));
        // Time play began, or negative while it has not; set by whichever comes first,
        // PlayerStartedEvent or the intro branch below.
        float playing = -1;
        Events.instance.AddListener<PlayerStartedEvent>(e =>
        {
            Console.WriteLine("Player started at " + UnityEngine.Object.FindObjectOfType<CharacterController>().transform.position);
            playing = Time.time;
        });

        SceneManager.LoadScene(Scenes.Boot);
        string scenes = "";
        bool quitting = false;
        for (int frame = 0; frame < MaximumFrames && !Application.QuitCalled; frame++)
        {
            Engine.Step(FrameTime);

            string loaded = LoadedScenes();
            if (loaded != scenes) Console.WriteLine("Scenes loaded: " + (scenes = loaded));

            // Iterates a copy because finished plants are removed from the list inside the loop.
            foreach (GeneManager plant in growing.ToArray())
            {
                if (plant == null || !plant.GrowingOver) continue;
                growing.Remove(plant);
                var info = plant.GetComponent<PlantInfo>();
                Console.WriteLine("Grown: " + plant.name + " (species " + Services.SpeciesCatalog.GetNameForIdentity(info.Identity, false)
                    + ", " + plant.GetComponent<FlowerCreator>().FlowerCount + " flowers)");
            }

            var intro = UnityEngine.Object.FindObjectOfType<IntroControl>();
            // The playing < 0 test makes this run at most once, and not at all if
            // PlayerStartedEvent came first.
            if (intro != null && playing < 0 && intro.GetComponent<Animator>().Triggers.Contains("begin"))
            {
                Console.WriteLine("Intro animation: music and descent");
                intro.PlayMusic();
                intro.StartDescent();
                playing = Time.time;
            }

            // quitting keeps Quit from being called again while the saving screen works; e.g. with
            // playing at 3 s, the quit happens on the first frame past 28 s.
            if (!quitting && playing >= 0 && Time.time - playing > SessionSeconds)
            {
                Console.WriteLine("Quitting through the saving screen");
                UnityEngine.Object.FindObjectOfType<SavingScreen>().Quit();
                quitting = true;
            }
        }
        Console.WriteLine(Application.QuitCalled ? "Quit after " + Time.time.ToString("F1") + " s" : "Stopped without quitting");
        return Application.QuitCalled ? 0 : 1;
    }

    /// <summary>
    /// Names of all loaded scenes in index order, joined by commas; Main compares them to log only
    /// changes.
    /// </summary>
    static string LoadedScenes()
    {
        var names = new List<string>();
        for (int i = 0; i < SceneManager.sceneCount; i++) names.Add(SceneManager.GetSceneAt(i).name);
        return string.Join(", ", names);
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine, fresh services and its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1 / 30f;
    /// <summary>
    /// A new folder per test instance, so saves never mix; Dispose deletes it.
    /// </summary>
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "mendel-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        NewSession();
        Application.persistentDataPath = SaveFolder;
    }

    /// <summary>An empty engine and fresh services, as when the game starts.</summary>
    protected static void NewSession()
    {
        Engine.Reset();
        Services.SeedVault = new SeedVault();
        Services.SaveLoad = new SaveLoadController();
        Services.SpeciesCatalog = new SpeciesCatalog();
        Services.PlantInfoCatalog = new PlantInfoCatalog();
        Services.MeshVault = new MeshVault();
        Services.CancelStack = new CancelStack();
        // A fixed seed makes random plants and mutations repeat between runs.
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }

    protected static void Run(float seconds)
    {
        // Steps about seconds × 30 frames; float accumulation can add one more, so 0.1 may run 3
        // or 4 frames.
        for (float t = 0; t < seconds; t += Frame) Engine.Step(Frame);
    }

    /// <summary>What is logged as an error while the action runs.</summary>
    protected static string Errors(Action action)
    {
        var console = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        // Console.Error is restored even if the action throws.
        try { action(); }
        finally { Console.SetError(console); }
        return errors.ToString();
    }

    /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
    protected static bool RunUntil(Func<bool> condition, float seconds = 60)
    {
        // An already true condition returns without stepping.
        for (float t = 0; t < seconds && !condition(); t += Frame) Engine.Step(Frame);
        // Checked again after the loop, so a condition that becomes true on the last frame still
        // counts.
        return condition();
    }
}

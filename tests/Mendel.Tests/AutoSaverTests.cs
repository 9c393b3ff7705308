/*
 * Checks timed and key-triggered saving by AutoSaver, and the save-then-quit path of SavingScreen.
 * Each test sets up the player with SaveTests.Player, listens for prompt and hide events and steps
 * the engine frame by frame. It then looks for IslandSave_*.xml files in the test's own save
 * folder. Saves finish outside the frame loop, so the tests wait with short real sleeps between
 * frames before checking that a hide followed each prompt.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AutoSaverTests : GameTest
{
    readonly List<string> _Prompts = new List<string>();
    readonly List<string> _Hides = new List<string>();

    /// <summary>
    /// Listeners are attached before the saver is created so that its first prompt is recorded.
    /// </summary>
    AutoSaver Saver(float interval)
    {
        SaveTests.Player();
        Events.instance.AddListener<PromptTextEvent>(e => _Prompts.Add(e.message));
        Events.instance.AddListener<HidePromptTextEvent>(e => _Hides.Add(e.message));
        var saver = new GameObject("Auto Saver").AddComponent<AutoSaver>();
        saver.Interval = interval;
        saver.Message = "Saving...";
        saver.MiniumMessageTime = 1;
        saver.Key = KeyCode.F5;
        return saver;
    }

    /// <summary>Frames until the condition holds, giving the save thread real time.</summary>
    static bool Await(System.Func<bool> condition) => RunUntil(() => { System.Threading.Thread.Sleep(10); return condition(); });

    bool Saved => Directory.Exists(SaveFolder) && Directory.GetFiles(SaveFolder, "IslandSave_*.xml").Length > 0;

    [Fact]
    public void SavesEveryInterval()
    {
        var saver = Saver(2);
        // 1.9 s stays just under the 2 s interval and the 0.2 s after it crosses it, so exactly
        // one prompt is shown.
        Run(1.9f);
        Assert.Empty(_Prompts);
        Assert.False(Saved);
        Run(0.2f);
        Assert.Equal(new[] { "Saving..." }, _Prompts);
        // 0.6 s later the prompt has been up for less than the MiniumMessageTime of 1 s, so no
        // hide is expected yet.
        Run(0.6f);
        Assert.Empty(_Hides);
        Assert.True(Await(() => _Hides.Count == 1));
        Assert.True(Saved);
        Assert.Equal(new[] { "Saving..." }, _Hides);
        int count = _Prompts.Count;
        Run(3);
        // Three seconds at a 2 s interval may hold one or two further saves, so either count is
        // accepted.
        Assert.InRange(_Prompts.Count - count, 1, 2);
        saver.enabled = false;
        Assert.True(Await(() => _Hides.Count == _Prompts.Count));
    }

    [Fact]
    public void KeySavesOnlyInEditorOrWhenDebugging()
    {
        var saver = Saver(100);
        // Prompt counts are cumulative: no prompt outside the editor without debugging, then one
        // from the editor, then one more from DebugOutOfEditor.
        foreach (var (editor, debug, prompts) in new[] { (false, false, 0), (true, false, 1), (false, true, 2) })
        {
            Application.isEditor = editor;
            saver.DebugOutOfEditor = debug;
            Engine.Hold(KeyCode.F5);
            Engine.Step(Frame);
            Engine.Release(KeyCode.F5);
            Engine.Step(Frame);
            Assert.Equal(prompts, _Prompts.Count);
        }
        Assert.True(Await(() => _Hides.Count == 2));
        Assert.True(Saved);
    }

    [Fact]
    public void QuitLocksShowsSavesThenQuits()
    {
        SaveTests.Player();
        int alerts = 0;
        Events.instance.AddListener<HideAlertEvent>(e => alerts++);
        var screen = new GameObject("Quit Menu").AddComponent<SavingScreen>();
        screen.MinimumTime = 1;
        var splash = new GameObject("Saving Splash");
        splash.transform.parent = screen.transform;
        var loading = splash.AddComponent<LoadingDisplay>();
        Engine.Step(Frame);

        screen.Quit();
        Assert.True(Services.CancelStack.Locked);
        Assert.Equal(1, alerts);
        Run(0.7f);
        Assert.True(loading.Visible);
        Assert.False(Application.QuitCalled);
        Assert.True(Await(() => Application.QuitCalled));
        Assert.True(Saved);
    }
}

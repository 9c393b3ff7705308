/*
 * Loads the intro scene through the registered scenes and follows it in order: the island grows,
 * the first text line shows, the "begin" trigger fires, music plays and the player descends. Each
 * stage is checked before the next one is driven.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests : GameTest
{
    [Fact]
    public void NewGameGrowsTheIslandShowsTheIntroThenPlaysAndDescends()
    {
        int newGames = 0;
        Events.instance.AddListener<NewGameEvent>(e => newGames++);
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Intro);
        Engine.Step(Frame);
        var intro = Object.FindObjectOfType<IntroControl>();
        var text = intro.IntroText;

        // Waiting for the first line also covers the Island scene loading alongside the intro, a
        // single NewGameEvent, and all six plants finishing growth.
        Assert.True(RunUntil(() => text.Text.text == text.Lines[0]));
        Assert.Equal(new[] { "Intro", "Island" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
        Assert.Equal(1, newGames);
        var plants = GameObject.Find("Populator").GetComponentsInChildren<GeneManager>();
        Assert.Equal(6, plants.Length);
        Assert.All(plants, p => Assert.True(p.GrowingOver));
        Assert.False(intro.Loading.Visible);
        Assert.Empty(intro.GetComponent<Animator>().Triggers);

        Assert.True(RunUntil(() => text.Done, 5));
        Assert.Equal(text.Lines[1], text.Text.text);
        Engine.Step(Frame);
        // The "begin" trigger is only set one frame after the text reports Done.
        Assert.Equal(new[] { "begin" }, intro.GetComponent<Animator>().Triggers);

        intro.PlayMusic();
        Assert.True(intro.MusicSource.isPlaying);
        intro.StartDescent();
        var player = Object.FindObjectOfType<CharacterController>().transform;
        Run(1);
        // After 1 second the player is still mid-fall, and after a further 2.2 seconds it rests at
        // (0,0,-12).
        Assert.InRange(player.position.y, 1, 29);
        Run(2.2f);
        Assert.Equal(new Vector3(0, 0, -12), player.position);
    }
}

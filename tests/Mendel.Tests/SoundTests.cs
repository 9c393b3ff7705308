/*
 * Steps the ambient sound components frame by frame through the test engine and checks their audio
 * sources. The ocean looper cross-fades two sources playing one clip, and the wind bank alternates
 * two sources with random gaps and clips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void OceanSoundLooperCrossFadesBetweenItsSources()
    {
        var go = new GameObject("Ocean");
        var a = go.AddComponent<AudioSource>();
        var b = go.AddComponent<AudioSource>();
        var looper = go.AddComponent<OceanSoundLooper>();
        looper.Clip = AudioClip.Create("Waves", 44100 * 20, 1, 44100, false);
        looper.TransitionTime = 2;
        Engine.Step(Frame);
        Assert.True(a.isPlaying && !b.isPlaying && b.volume == 0);
        Assert.Equal(15f, a.time, 3);
        // The second source starts once the first is within TransitionTime (2 s) of the clip's 20
        // s end, which is why the first source's time is near 18.
        Assert.True(RunUntil(() => b.isPlaying, 4));
        Assert.InRange(a.time, 17.95f, 18.1f);
        Run(1);
        // One second into the 2 s fade both volumes sit near half, and they always sum to 1.
        Assert.InRange(a.volume, .4f, .6f);
        Assert.Equal(1f, a.volume + b.volume, 3);
        Run(1.1f);
        Assert.InRange(a.volume, -.05f, .05f);
        Assert.InRange(b.volume, .95f, 1.05f);
        // The roles then swap back: the first source restarts near time 0 and rises, while the
        // second nears the clip's end.
        Assert.True(RunUntil(() => a.volume > .5f, 20));
        Assert.True(b.volume < .5f && a.time < 2);
        Assert.InRange(b.time, 18f, 20f);
    }

    [Fact]
    public void WindBankAlternatesSourcesAndNeverRepeatsAClip()
    {
        var go = new GameObject("Wind");
        // Keeping the object inactive defers the components' Awake and OnEnable until Clips and
        // the delays are set.
        go.SetActive(false);
        var sources = new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
        var bank = go.AddComponent<WindBank>();
        bank.Clips = new[] { 1, 2, 3 }.Select(s => AudioClip.Create("Gust" + s, 44100 * s, 1, 44100, false)).ToArray();
        bank.MinDelay = .5f;
        bank.MaxDelay = 1;
        go.SetActive(true);
        var plays = new List<(int source, AudioClip clip, float at)>();
        for (int f = 0; f < 900; f++)
        {
            Engine.Step(Frame);
            for (int i = 0; i < 2; i++)
            {
                // A play is logged only on the frame a source is playing at time 0, which is the
                // frame it just started.
                if (sources[i].isPlaying && sources[i].time == 0) plays.Add((i, sources[i].clip, Time.time));
            }
        }
        Assert.True(plays.Count > 10);
        Assert.Equal(3, plays.Select(p => p.clip).Distinct().Count());
        for (int k = 1; k < plays.Count; k++)
        {
            var last = plays[k - 1];
            Assert.NotEqual(last.source, plays[k].source);
            Assert.NotSame(last.clip, plays[k].clip);
            // Each gap lies between half the previous clip's length and its full length plus one
            // frame. After a 2 s gust, for example, the next play comes 1 to 2 s later, give or
            // take a frame.
            Assert.InRange(plays[k].at - last.at, last.clip.length * .5f - .01f, last.clip.length + Frame + .01f);
        }
    }
}

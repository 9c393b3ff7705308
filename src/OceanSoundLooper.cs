/*
 * Loops an ocean clip by crossfading between the first two AudioSource components on this object.
 * Start gives both sources the clip, mutes the second and starts the first near the clip's end.
 * WaitToTransition polls each frame until only TransitionTime is left on the playing source.
 * SwitchClips then starts the other source, ramps the two volumes against each other, swaps the
 * current index and waits again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OceanSoundLooper : MonoBehaviour
{
    // source
    public AudioClip Clip;
    public float TransitionTime;

    // sources
    AudioSource[] _Sources;
    int _CurrentSource;
    float _Volume;

    // Use this for initialization
    void Start()
    {
        _Sources = GetComponents<AudioSource>();
        _CurrentSource = 0;
        // The first source's starting volume is captured as the level both sources fade toward.
        _Volume = _Sources[_CurrentSource].volume;

        _Sources[0].clip = Clip;
        _Sources[1].clip = Clip;
        _Sources[1].volume = 0f;

        _Sources[_CurrentSource].Play();
        // Playback starts TransitionTime plus 3 seconds before the end, so the first crossfade
        // begins about 3 seconds in.
        _Sources[_CurrentSource].time = Clip.length - TransitionTime - 3f;

        StartCoroutine(WaitToTransition());
    }

    IEnumerator WaitToTransition()
    {
        while (_Sources[_CurrentSource].time + TransitionTime < Clip.length)
        {
            yield return null;
        }

        StartCoroutine(SwitchClips());
    }

    IEnumerator SwitchClips()
    {
        int nextSource = (_CurrentSource == 0) ? 1 : 0;
        _Sources[nextSource].Play();

        float time = 0f;
        while(time < TransitionTime)
        {
            time += Time.deltaTime;
            float progression = time / TransitionTime;

            // The crossfade is linear; at progression 0.25 the old source sits at 75% of _Volume
            // and the new one at 25%.
            _Sources[_CurrentSource].volume = (_Volume) * (1f - progression);
            _Sources[nextSource].volume = (_Volume) * progression;
            yield return null;
        }

        _CurrentSource = nextSource;

        StartCoroutine(WaitToTransition());
    }
}

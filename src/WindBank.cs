/*
 * Plays random wind clips without end, alternating between two AudioSources so a new clip can
 * start while the last one still sounds. It never picks the same clip twice in a row. The wait
 * between starts is a random fraction, between MinDelay and MaxDelay, of the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindBank : MonoBehaviour
{
    public AudioClip[] Clips;

    [Range(0f, 1f)]
    public float MinDelay;
    [Range(0f, 1f)]
    public float MaxDelay;

    AudioSource[] _Sources;

    int _LastSource;
    int _LastClip;

    void Awake()
    {
        _Sources = GetComponents<AudioSource>();
        _LastSource = 0;
        // Setting this one past the last index means the skip below never triggers on the first
        // pick.
        _LastClip = Clips.Length;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(PlayClip());
    }

    IEnumerator PlayClip()
    {
        while(true)
        {
            int sourceIndex = (_LastSource == 0) ? 1 : 0;
            // This draws from one fewer slot and then steps over the last clip. With 4 clips and a
            // last clip of 1, the draw is 0 to 2, and 0, 1, 2 map to 0, 2, 3.
            int clipIndex = Random.Range(0, Clips.Length - 1);

            if(clipIndex >= _LastClip)
            {
                clipIndex++;
            }

            _Sources[sourceIndex].clip = Clips[clipIndex];
            _Sources[sourceIndex].Play();

            _LastSource = sourceIndex;
            _LastClip = clipIndex;

            float length = Clips[_LastClip].length;
            // Fractions below 1 let clips overlap. For example, a 4 s clip with Min 0.5 and Max
            // 0.75 waits 2 to 3 s before the next clip starts.
            float time = Random.Range(length * MinDelay, length * MaxDelay);

            yield return new WaitForSeconds(time);
        }
    }
}

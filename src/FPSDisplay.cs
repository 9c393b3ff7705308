using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows three figures: the running average fps since start or the last Tab press, the mean over
/// the last Interval, and the lowest single-frame fps.
/// </summary>
public class FPSDisplay : MonoBehaviour
{
    /// <summary>
    /// The amount of time to use to update the display. The FPS
    /// display will display a frame rate representing this scale.
    /// </summary>
    public float Interval;

    /// <summary>
    /// One the interval has passed, zero it out.
    /// </summary>
    float _TimeToUpdate;

    /// <summary>
    /// Store a reference to the text object.
    /// </summary>
    TMP_Text _Text;

    /// <summary>
    /// Store intermediate frames.
    /// </summary>
    List<float> _IntervalFrames;

    /// <summary>
    /// The index of the interval frames collection.
    /// </summary>
    int _IntervalIndex;

    /// <summary>
    /// The poorly calculated placeholder variable for storing the 
    /// overall average.
    /// </summary>
    float _Average;

    /// <summary>
    /// The frame rate in the current interval.
    /// </summary>
    float _Current;

    /// <summary>
    /// The very minimum frame rate that it can handle.
    /// </summary>
    float _Min;

    /// <summary>
    /// A total count of the number of frames the application has gone through. This
    /// will be the main backing for average which is used to dictate how much weight
    /// we give frames that have passed throughout the run.
    /// </summary>
    int _TotalFrames;

    void Awake()
    {
        _TimeToUpdate = Interval;
        _Text = GetComponent<TMP_Text>();
        _IntervalFrames = new List<float>();
        _Min = float.PositiveInfinity;
    }

    void Start()
    {
        /// It must be intialized to something, but we want to start off
        /// with a blank space.
        _Text.text = string.Empty;
    }

    void Update ()
    {
        /// First make sure that we store the frames
        float fps = 1.0f / Time.deltaTime;

        /// Collect the current frame.
        if (_IntervalIndex < _IntervalFrames.Count)
        {
            // The buffer is reused across intervals. It grows only when an interval holds more
            // frames than any earlier one.
            _IntervalFrames[_IntervalIndex] = fps;
        }
        else
        {
            _IntervalFrames.Add(fps);
        }
        ++_IntervalIndex;

        /// Wait for the duration of the interval.
        _TimeToUpdate -= Time.deltaTime;
        // The test is strictly less than zero, so a countdown landing exactly on zero waits one
        // more frame.
        if(_TimeToUpdate < 0)
        {
            /// Finally update the frame rate.
            _Current = 0;

            /// First average the interval the easy way.
            for (int i = 0; i < _IntervalIndex; ++i)
            {
                // Each sample is divided by the count before summing, which gives a plain mean.
                // Frames of 60 and 30 give 30 + 15 = 45.
                _Current = _Current + (_IntervalFrames[i] / _IntervalIndex);
            }
            
            _IntervalIndex = 0;

            /// Reset this so we can start the display over again.
            _TimeToUpdate = Interval;
        }

        if(fps < _Min)
        {
            _Min = fps;
        }

        // Incremental mean: new = old·(n−1)/n + fps/n. An average of 60 over 2 frames plus a 30
        // fps frame gives 40 + 10 = 50.
        ++_TotalFrames;

        /// Multiply the old average by the number of samples (minus one because
        /// we just added a frame) divided by all of them and add our average
        /// frame rate divided by the total number of them. This isn't a great or
        /// numerically stable average but it is simple enough.
        _Average = (_Average * (_TotalFrames - 1) / _TotalFrames)
            + (fps * 1f / _TotalFrames);

        // Current shows 0 until the first interval has completed.
        _Text.text = "Average: " + System.Math.Round(_Average, 1)
            + " Current: " + System.Math.Round(_Current, 1)
            + " Min: " + System.Math.Round(_Min, 1);

        // After a reset, _TotalFrames is 0, so the next frame weighs the old average by 0/1 and
        // the average restarts from that frame's fps.
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            _Average = 0;
            _TotalFrames = 0;
            _Current = 0;
            _Min = float.PositiveInfinity;
        }
    }
}

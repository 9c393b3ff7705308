using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raises hybridize events between random pairs of plants learned from NewPlantEvent, PerInterval
/// at a time, until the remaining count runs out.
/// </summary>
public class AutomatedHybridizing : MonoBehaviour
{
    /// <summary>
    /// Dictates how often the scene will spawn new plants. An interval
    /// of 6 will dictate that the scene will spawn 8 plants every 6 seconds.
    /// </summary>
    public float Interval;

    /// <summary>
    /// Dictates how many plants are spawned actually per interval (seconds).
    /// </summary>
    public int PerInterval;

    /// <summary>
    /// The total number of plants to spawn. This will only stop the spawning,
    /// it won't destroy plants once they are created.
    /// </summary>
    public int Maximum;

    /// <summary>
    /// Everytime the keycode is pressed this much will be added to the total.
    /// You don't want to normally assign a negative value here because it'll 
    /// zero out if you set it past that anyway. However, it is possible because
    /// of the way that spawning will just add a certain number of iterations.
    /// You might get a better viz by slow-motioning it.
    /// </summary>
    public int Increment;

    /// <summary>
    /// The toggling key for the conducting of hybridizing.
    /// </summary>
    public KeyCode Key;

    /// <summary>
    /// The number of plants remaining to spawn. This should always be positive
    /// unless it's the starting number and the user has not pressed the key.
    /// </summary>
    int _ToSpawnCount = 0;

    /// <summary>
    /// This will accumulate time from the most recent spawn request. When 
    /// the time reaches some limit it will invoke the spawn command again as long
    /// as there is enough plants left to spawn.
    /// </summary>
    float _TimeToSpawn = 0;

    /// <summary>
    /// A list of plant info components on plants we've hybridized in this session.
    /// </summary>
    List<PlantInfo> _PlantInfos;

    void Awake()
    {
        _ToSpawnCount = 0;
        _TimeToSpawn = Interval;
        _PlantInfos = new List<PlantInfo>();
        // The remaining count starts at Maximum, replacing the zero set above.
        _ToSpawnCount = Maximum;
    }

    void Update ()
    {
        /// First let's check if we need to turn on and off.
        if (Input.GetKeyUp(Key))
        {
            // New plants can drive the count below zero, so it is clamped first. Each key release
            // then adds exactly Increment on top of at least zero.
            if (_ToSpawnCount < 0)
            {
                _ToSpawnCount = 0;
            }

            _ToSpawnCount += Increment;
        }

        if(_ToSpawnCount > 0)
        {
            // The timer only runs while there is something left to spawn.
            _TimeToSpawn -= Time.deltaTime;

            if(_TimeToSpawn <= 0)
            {
                /// Now figure out how many plants to spawn
                for(int i = 0; i < PerInterval && _ToSpawnCount > 0 && _PlantInfos.Count > 0; ++i)
                {
                    /// Always decrease the count first to prevent recursion. 
                    /// If the user is toggling this on and off, then we could
                    /// spawn more than the amount of unit decrements -- and we
                    /// don't want that.
                    _ToSpawnCount--;

                    /// Fire hybridization events with two random plant infos for parents.
                    PlantInfo first = _PlantInfos[Random.Range(0, _PlantInfos.Count)];
                    // Both parents are drawn independently, so they can be the same plant.
                    PlantInfo second = _PlantInfos[Random.Range(0, _PlantInfos.Count)];

                    Events.instance.Raise(new HybridizePlantsEvent(
                        first.Identity,
                        second.Identity,
                        first.transform.position,
                        second.transform.position,
                        false));
                }
                // The timer resets even when no event was raised because no plants are known yet.
                _TimeToSpawn = Interval;
            }
        }
    }

    void OnEnable()
    {
        // The listener is paired with OnDisable, so births while this component is disabled are
        // neither tracked nor counted.
        Events.instance.AddListener<NewPlantEvent>(OnNewPlantEvent);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<NewPlantEvent>(OnNewPlantEvent);
    }

    void OnNewPlantEvent(NewPlantEvent e)
    {
        /// Since there is an idle plant with no info, the plant info reference
        /// will be null in that example (exception for why we null check).
        PlantInfo info = e.gameObject.GetComponent<PlantInfo>();
        if (info != null)
        {
            // Every new plant carrying a PlantInfo counts against the remaining total, whatever
            // raised it. This is how the count can go negative.
            --_ToSpawnCount;
            _PlantInfos.Add(info);
        }
    }
}

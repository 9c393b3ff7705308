/*
 * Splits an XZ rectangle into a grid of cull groups and assigns each newly raised plant's
 * DistanceRenderController to the group that contains it. Each group enables or disables the
 * controllers it receives with a shuffle bag, so about CullPercent of the controllers in a group
 * are disabled. A disabled controller no longer runs its distance checks in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class PlantRenderZones : MonoBehaviour
{
    [Range(0, 1)]
    public float CullPercent;

    public Vector3 Min;
    public Vector3 Max;
    public int SubdivisionsPerSide;

    List<CullGroup> _CullGroups = new List<CullGroup>();

    void Awake()
    {
        // With Min.x = 0, Max.x = 100 and 4 subdivisions, cells are 25 units wide and start at 0,
        // 25, 50 and 75, with the same steps on z.
        _CullGroups = new List<CullGroup>(SubdivisionsPerSide * SubdivisionsPerSide);
        var xround = (Max.x - Min.x) / SubdivisionsPerSide;
        var zround = (Max.z - Min.z) / SubdivisionsPerSide;

        for (float x = Min.x; x < Max.x; x = x + xround)
        {
            for (float z = Min.z; z < Max.z; z = z + zround)
            {
                // Y is zero for both corners, because only x and z are tested when a plant is
                // placed.
                var groupMin = new Vector3(x, 0, z);
                var groupMax = new Vector3(x + xround, 0, z + zround);
                _CullGroups.Add(new CullGroup(groupMin, groupMax, CullPercent));
            }
        }
    }

    void OnEnable()
    {
        Events.instance.AddListener<NewPlantEvent>(OnNewPlantEvent);
        Events.instance.AddListener<PlantUprootedEvent>(OnPlantUprootedEvent);
        Events.instance.AddListener<PlantReplantedEvent>(OnPlantReplantedEvent);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<NewPlantEvent>(OnNewPlantEvent);
        Events.instance.RemoveListener<PlantUprootedEvent>(OnPlantUprootedEvent);
        Events.instance.RemoveListener<PlantReplantedEvent>(OnPlantReplantedEvent);
    }

    void OnNewPlantEvent(NewPlantEvent e)
    {
        Vector3 pos = e.gameObject.transform.position;
        foreach (var group in _CullGroups)
        {
            // The bounds are half-open, so a plant on a shared edge goes to exactly one group, and
            // a plant outside every cell is not assigned.
            if (group.min.x <= pos.x && group.max.x > pos.x
                && group.min.z <= pos.z && group.max.z > pos.z)
            {
                group.AddController(e.gameObject.GetComponent<DistanceRenderController>());
                break;
            }
        }
    }

    void OnPlantUprootedEvent(PlantUprootedEvent e)
    {

    }

    void OnPlantReplantedEvent(PlantReplantedEvent e)
    {

    }
}

/// <summary>
/// Holds the controllers for one grid cell and decides which of them stay enabled by drawing from a
/// bag of cull flags.
/// </summary>
internal class CullGroup
{
    List<bool> _CullBag;

    public List<DistanceRenderController> Controllers;

    public Vector3 min;
    public Vector3 max;

    public CullGroup(Vector3 min, Vector3 max, float percent)
    {
        this.min = min;
        this.max = max;
        CullPercent = percent;
        _CullBag = new List<bool>();
        Controllers = new List<DistanceRenderController>();

        MakeBag();
    }

    public float CullPercent
    {
        get;
        private set;
    }

    /// <summary>
    /// One flag is added per 0.1 step from 0 up to 1, and a step below CullPercent gives a true
    /// flag. For example, CullPercent 0.25 gives true at 0, 0.1 and 0.2.
    /// </summary>
    void MakeBag()
    {
        _CullBag.Clear();
        for (float i = 0f; i < 1f; i += .1f)
        {
            if (i < CullPercent)
            {
                _CullBag.Add(true);   
            }
            else
            {
                _CullBag.Add(false);
            }
        }
    }

    public void AddController(DistanceRenderController controller)
    {
        SetControllerFromBag(controller);
        Controllers.Add(controller);
    }

    public void RemoveController(DistanceRenderController controller)
    {
        Controllers.Remove(controller);
    }

    /// <summary>
    /// The bag is rebuilt first, and then every controller already in the group is drawn again
    /// under the new percent.
    /// </summary>
    public void SetCullPercent(float percent)
    {
        CullPercent = percent;

        MakeBag();

        foreach(var controller in Controllers)
        {
            SetControllerFromBag(controller);
        }
    }

    void SetControllerFromBag(DistanceRenderController controller)
    {
        // Flags are drawn without replacement and the bag is refilled when empty, so each full bag
        // spreads its true flags exactly over the controllers. A true flag means the controller is
        // disabled.
        int index = Random.Range(0, _CullBag.Count);
        controller.enabled = !_CullBag[index];
        _CullBag.RemoveAt(index);
        if (_CullBag.Count == 0)
            MakeBag();
    }
}

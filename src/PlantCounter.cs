using UnityEngine;
using TMPro;

/// <summary>
/// Plant counter will sit on an event and display a total list of plant
/// instances whenever they are born. It will never decrease.
/// </summary>
public class PlantCounter : MonoBehaviour
{
    /// <summary>
    /// The backing text field.
    /// </summary>
    TMP_Text _Text;

    /// <summary>
    /// The count of the number of plants born.
    /// </summary>
    int _Count;

    void Awake()
    {
        _Text = GetComponent<TMP_Text>();
    }

    /// <summary>
    /// Births are only counted while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        Events.instance.AddListener<NewPlantEvent>(OnNewPlantEvent);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<NewPlantEvent>(OnNewPlantEvent);
    }

    /// <summary>
    /// Counts every NewPlantEvent, including plants that have no PlantInfo.
    /// </summary>
    void OnNewPlantEvent(NewPlantEvent e)
    {
        ++_Count;
        _Text.text = "Plant count: " + _Count;
    }
}

/*
 * Spawns plant objects as children of this object and tracks which ones are still growing. Saved
 * records come in through Populate, a new-game event activates the inactive children already under
 * this object, and a hybridize event breeds a new seed from two stored ones and places it halfway
 * between the parents; the two event listeners are attached only while this component is enabled.
 * Each spawned plant records itself in the catalog through PlantInfo.Create, and each spawned or
 * activated plant goes to Grow, which adds its gene manager to the list that AllDoneGrowing
 * checks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grows the island's plants: the starting plants on a new game, the saved
/// plants on a load, and the hybrids.
/// </summary>
public class PopulationManager : MonoBehaviour
{
	public GameObject PlantPrefab;

	List<GeneManager> _Growing = new List<GeneManager>();

	public bool AllDoneGrowing
	{
		get
		{
			foreach (var manager in _Growing)
			{
				// A destroyed manager counts as done, so a removed plant never holds up the check,
				// and an empty list reports true.
				if (manager != null && !manager.GrowingOver) return false;
			}
			return true;
		}
	}

	void OnEnable()
	{
		Events.instance.AddListener<NewGameEvent>(OnNewGameEvent);
		Events.instance.AddListener<HybridizePlantsEvent>(OnHybridizePlantsEvent);
	}

	void OnDisable()
	{
		Events.instance.RemoveListener<NewGameEvent>(OnNewGameEvent);
		Events.instance.RemoveListener<HybridizePlantsEvent>(OnHybridizePlantsEvent);
	}

	public void Populate(PlantInfoStruct[] infos, out List<GameObject> spawned)
	{
		spawned = new List<GameObject>();
		foreach (var info in infos)
		{
			spawned.Add(Spawn(info.Identity, info.ProceduralSeed, info.Position, info.Rotation));
		}
	}

	void OnNewGameEvent(NewGameEvent e)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (!child.activeSelf)
			{
				child.SetActive(true);
				Grow(child.GetComponent<GeneManager>());
			}
		}
	}

	void OnHybridizePlantsEvent(HybridizePlantsEvent e)
	{
		var seed = new Seed(Services.SeedVault.Get(e.firstId), Services.SeedVault.Get(e.secondId), e.mutate);
		int identity = Services.SeedVault.Add(seed);
		Vector3 position = (e.firstPosition + e.secondPosition) / 2f;
		Vector3 rotation = new Vector3(0, Random.Range(0f, 360f), 0);
		// The seed is derived from the pose, so the random Y angle also changes the hybrid's
		// procedural choices.
		int procSeed = PlantFunctions.GenerateProceduralSeed(position, Quaternion.Euler(rotation));
		Spawn(identity, procSeed, position, rotation);
	}

	GameObject Spawn(int identity, int procSeed, Vector3 position, Vector3 rotation)
	{
		GameObject plant = Instantiate(PlantPrefab, position, Quaternion.Euler(rotation), transform);
		plant.GetComponent<PlantInfo>().Create(identity, procSeed, Tuple.New(-1, -1), position, rotation, false);
		Grow(plant.GetComponent<GeneManager>());
		return plant;
	}

	void Grow(GeneManager manager)
	{
		_Growing.Add(manager);
		manager.Grow();
	}
}

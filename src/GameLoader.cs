using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

/// <summary>
/// Boot-scene controller. It waits one second for Escape, then loads the newest valid save or the
/// starting scene. A loaded save rebuilds the catalogs, grows offline plants, restores the player
/// and unloads the boot scene.
/// </summary>
public class GameLoader : MonoBehaviour
{
	/// <summary>
	/// The name of the scene that will load if there is no input from the user
	/// to restart their game.
	/// </summary>
	public string StartingSceneName;
    public string GameSceneName;
    public GameObject LoadingCanvasObject;
    public GameObject CameraObject;
    public LoadingDisplay Loading;
    public float HoursPerNewPlant;
    public int MaximumNewPlants;
    public bool ForceNewGameInEditor;
    public bool AlwaysNewGame;

	Scene _ActiveScene;
	void Start ()
	{
		Cursor.visible = false;
		// The boot scene is remembered so it can be unloaded once the game scene has been added on
		// top of it.
		_ActiveScene = SceneManager.GetActiveScene();
		StartCoroutine(CheckForSaveOverride());
	}

	/// <summary>
	/// Callback for ending the loading scene. This will be called when the
	/// saving system is done loading the save state.
	/// </summary>
	void LoadGameCallback(IslandSerializer serializer)
	{
		StartCoroutine(LoadOldGame(serializer));
	}

    void StartNewGame()
    {
        SceneManager.LoadScene(StartingSceneName);
    }

    /// <summary>
    /// Start the coroutine to load everything async.
    /// </summary>
    IEnumerator LoadOldGame(IslandSerializer serializer)
    {
        /// This will occur when the player starts a new game by pressing escape 
        /// during the opening animation.
        if (serializer == null)
        {
            StartNewGame();
            yield break;
        }

        Loading.Show();

        // The scene load starts only after the loading display is fully visible.
        while (!Loading.Visible)
        {
            yield return null;
        }

        float elapsedTime = 0;
        // The load is additive, so this boot scene and this coroutine survive it.
        AsyncOperation operation = SceneManager.LoadSceneAsync(GameSceneName, LoadSceneMode.Additive);
        while (!operation.isDone)
        {
            elapsedTime += Time.deltaTime;
            yield return 0;
        }

        if (serializer.infos.Length < 800)
        {
            Debug.Log("ERROR: number of plants is very small, perhaps "
                + "force a new build");
        }

        // The "Populator" object must exist in the game scene. It can only be found after the
        // additive load is done.
        PopulationManager popManger = GameObject.Find("Populator").GetComponent<PopulationManager>();

        /// Add all of the seeds that were saved in the save-file to the catalog.
        /// Populate needs them to exist before it runs.
        foreach (SeedXmlStruct seedStorage in serializer.seeds)
        {
            Seed seed = new Seed(seedStorage.genes);
            Services.SeedVault.Add(seed);
        }

        /// Loop through each species and generate an entry in the SpeciesCatalog
        foreach (SpeciesXmlStruct spec in serializer.species)
        {
            Services.SpeciesCatalog.SetNameForIdentities(spec.name, spec.identities);
        }

        /// Add all of the plant instances to the catalog.
        foreach (PlantInfoStruct plantStorage in serializer.infos)
        {
            // Plant records are keyed by Identity.
            Services.PlantInfoCatalog.Infos.Add(plantStorage.Identity, plantStorage);
        }

        List<GameObject> spawnedPlants;
        popManger.Populate(serializer.infos, out spawnedPlants);

        DateTime lastPlayed = serializer.saveInfo.Date;
        // Hours are truncated before dividing. For 13.9 h with HoursPerNewPlant 4, newCount is 13
        // / 4 = 3.25, and the loop below runs for 0, 1, 2 and 3, which is 4 plants.
        float newCount = (int)(DateTime.Now.Subtract(lastPlayed).TotalHours) / HoursPerNewPlant;

        /// Edge case where the last played time is the default time, which means
        /// when it was saved, there was no last played time.
        if (lastPlayed.CompareTo(default(DateTime)) == 0 || serializer.species.Length <= 1)
        {
            // The pairing below needs two distinct species, so with one species or none no plants
            // are added.
            newCount = 0;
        }

        // The clamp also turns a negative count into zero when the last played date is later than
        // now.
        newCount = Mathf.Clamp(newCount, 0, MaximumNewPlants);
        for (int spawn = 0; spawn < newCount; spawn++)
        {
            /// Chose a random species from a random index
            int first = UnityEngine.Random.Range(0, serializer.species.Length);

            /// We need to be sure to choose a different species than the
            /// first one. The easiest way to do that is to determine if the
            /// first was the end of the array. If so we will add one to the 
            /// index. This provides a clamping system.
            int second = UnityEngine.Random.Range(0, serializer.species.Length - 1);
            // Drawing from Length−1 values and shifting those at or above first picks evenly among
            // the other species. With 4 species and first = 2, values 0..2 become 0, 1 or 3.
            if (second >= first)
            {
                ++second;
            }

            int firstIndexInSpecies = UnityEngine.Random.Range(0, serializer.species[first].identities.Length);
            int secondIndexInSpecies = UnityEngine.Random.Range(0, serializer.species[second].identities.Length);

            int firstID = serializer.species[first].identities[firstIndexInSpecies];
            int secondID = serializer.species[second].identities[secondIndexInSpecies];

            Vector3 firstPosition = Vector3.zero;
            Vector3 secondPosition = Vector3.zero;

            // A position stays at zero when its identity is not found among the saved infos.
            for (int j = 0; j < serializer.infos.Length; j++)
            {
                if (serializer.infos[j].Identity == firstID)
                {
                    firstPosition = serializer.infos[j].Position;
                }
                else if (serializer.infos[j].Identity == secondID)
                {
                    secondPosition = serializer.infos[j].Position;
                }
            }

            Events.instance.Raise(new HybridizePlantsEvent(firstID, secondID, firstPosition, secondPosition, true));
        }

        // The loading display stays up until every plant has finished growing.
        while (!popManger.AllDoneGrowing)
        {
            yield return null;
        }

        Loading.Hide();

        while (Loading.Visible)
        {
            yield return null;
        }

        /// Put the player in the right spot. The player will spawn at 0,0,0 by
        /// default, so we can just set the position to the save one (assuming
        /// it exists)
        Transform playerTransform = FindObjectOfType<CharacterController>().transform;
        // The player is only moved after the game scene and its plants exist.
        playerTransform.position = serializer.player.position;
        playerTransform.rotation = Quaternion.Euler(serializer.player.rotation);
        if (serializer.HeldFlowers != null)
        {
            FlowerInventory inventory = playerTransform.GetComponentInChildren<FlowerInventory>();
            inventory.AddFlowersFromIDs(serializer.HeldFlowers);
        }

        /// We shouldn't assume they were holding something, and the default 
        /// struct should have an ID of 0, which simply won't match any ID.
        if (!serializer.heldPlant.Equals(new HoldingStruct()))
        {
            UprootBehaviour plantHolder = playerTransform.GetComponentInChildren<UprootBehaviour>();
            foreach (GameObject plant in spawnedPlants)
            {
                if (plant.GetComponent<PlantInfo>().Identity == serializer.heldPlant.id)
                {
                    Quaternion rotation = Quaternion.Euler(serializer.heldPlant.rotation);
                    plantHolder.HoldPlant(plant, serializer.heldPlant.position, rotation);
                }
            }
        }

        // The boot camera is turned off once the player has been placed.
        CameraObject.SetActive(false);

        /// Let's turn off the loading screen after we put the player
        IHideableUIElement[] hideables = LoadingCanvasObject.GetComponentsInChildren<IHideableUIElement>();
        foreach (IHideableUIElement hide in hideables)
        {
            hide.Hide();
        }

        bool hidden = false;
        // Polls once per frame until every hideable reports that it is no longer visible.
        while (!hidden)
        {
            hidden = true;
            foreach (IHideableUIElement hide in hideables)
            {
                if (hide.Visible)
                {
                    hidden = false;
                }
            }
            yield return 0;
        }

        /// If we don't raise the player started event here, then the clouds
        /// would start to move again on boot.
        Events.instance.Raise(new PlayerStartedEvent());

        /// We can now unload the boot-scene
        SceneManager.UnloadSceneAsync(_ActiveScene);
        yield return null;
    }

	/// <summary>
	/// Callback for waiting for input from the player to delete the save.
	/// </summary>
	IEnumerator CheckForSaveOverride()
    {
        float time = 0; // a static reset time.
        // This gives a one-second window before any save is read. Holding Escape at any point in
        // it starts a new game.
        while (time < 1.0f) // a hard-coded time
        {
            time += Time.deltaTime;

            if (Input.GetKey(KeyCode.Escape))
            {
                StartNewGame();
                yield break;
            }
            yield return null;
        }

        // AlwaysNewGame ignores any existing save.
        if (AlwaysNewGame)
        {
            StartNewGame();
            yield break;
        }

        IslandSerializer serializer;
        // Load returns false when no file passes its checks, which leads to a new game.
        if (Services.SaveLoad.LoadGame(out serializer))
        {
            LoadGameCallback(serializer);
            yield break;
        }

        StartNewGame();
    }
}

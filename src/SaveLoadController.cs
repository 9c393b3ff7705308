using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// This is not a MonoBehaviour, so it finds the player through Object.FindObjectOfType.
/// </summary>
public class SaveLoadController
{
    public GameObject PlantPrefab;
    public PopulationManager Populator;
    public bool LoadFromFileInInspector;

    public PlantXmlStruct[] Plants { get; private set; }

    public SpeciesXmlStruct[] Species { get; private set; }

    public SeedXmlStruct[] Seeds { get; private set; }

    public string SavePath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// Attempt to load an XML file off of the disk.
    /// </summary>
    /// <param name="serializer"> The serialized save data </param>
    /// <returns> Returns true if the file was loaded successfully. </returns>
    public bool LoadGame(out IslandSerializer serializer)
    {
        // When this returns false, serializer is null.
        if (IslandSerializer.Load(SavePath, out serializer))
            return true;
        
        return false;
    }

    /// <summary>
    /// Save the game to the disk. This method will currently never fail, though
    /// a failed save will invalidate any later loading of the data.
    /// </summary>
    void Save(out Thread thread)
    {
        Save(SavePath, out thread);
    }

    void Save(string path, out Thread thread)
    {
        // A CharacterController must exist in the scene. The first one found is treated as the
        // player.
        Transform playerTransform = Object.FindObjectOfType<CharacterController>().transform;
        // The date uses local time, matching DateTime.Now in GameLoader's offline growth
        // calculation.
        IslandSerializer island = new IslandSerializer
        {
            saveInfo = new SaveInfoStruct
            {
                Date = System.DateTime.Now
            },
            player = new PlayerXmlStruct
            {
                position = playerTransform.position,
                rotation = playerTransform.rotation.eulerAngles
            }
        };

        Seed[] seeds = Services.SeedVault.AllSeeds();
        SeedXmlStruct[] seedStorages = new SeedXmlStruct[seeds.Length];
        for (int i = 0; i < seeds.Length; ++i)
        {
            /// Why is this in the xml struct, so i don't have to use the Seed
            /// class?
            SeedXmlStruct serializeStruct = new SeedXmlStruct();
            IGene[] NewGenes = new IGene[seeds[i].Genes.Count];
            // Genes are written in the order of Genes.Values.
            seeds[i].Genes.Values.CopyTo(NewGenes, 0);
            serializeStruct.genes = NewGenes;
            
            seedStorages[i] = serializeStruct;
        }

        island.seeds = seedStorages;

        /// Always save the inventory found on the player character.
        FlowerInventory flowerInventory 
            = playerTransform
            .GetComponentInChildren<FlowerInventory>();

        flowerInventory.IDsInSlots(out island.HeldFlowers);

        UprootInteractionState heldResult
            = playerTransform
            .GetComponentInChildren<UprootInteractionState>();

        // With nothing held, heldPlant keeps its default value, which GameLoader reads as "nothing
        // held".
        if (heldResult.HeldPlant != null)
        {
            int id = heldResult.HeldPlant.GetComponent<PlantInfo>().Identity;
            // Local position and rotation are stored so HoldPlant can reapply them relative to the
            // holder on load.
            island.heldPlant = new HoldingStruct(
                id,
                heldResult.HeldPlant.transform.localPosition,
                heldResult.HeldPlant.transform.localRotation.eulerAngles
                );
        }

        island.infos = new PlantInfoStruct[Services.PlantInfoCatalog.Infos.Count];
        Services.PlantInfoCatalog.Infos.Values.CopyTo(island.infos, 0);

        List<List<int>> speciesIdentities = Services.SpeciesCatalog.Identities;
        List<string> speciesNames = Services.SpeciesCatalog.Names;

        // Names and Identities are read as parallel lists. Identities needs at least as many
        // entries as Names.
        SpeciesXmlStruct[] speciesStructs = new SpeciesXmlStruct[speciesNames.Count];

        for (int i = 0; i < speciesNames.Count; ++i)
        {
            speciesStructs[i].name = speciesNames[i];
            speciesStructs[i].identities = speciesIdentities[i].ToArray();
        }

        island.species = speciesStructs;

        Debug.Log("saving to " + path);
        island.Save(path, out thread);
    }

    /// <summary>
    /// Call the save method. This will save the game in the save path and is
    /// asynchronous. 
    /// </summary>
    public void SaveGame(out Thread thread)
    {
        Save(out thread);
    }

	public void ClearSave() {
		DirectoryInfo dir = new DirectoryInfo(SavePath);
		FileInfo[] info = dir.GetFiles("*.xml");
		foreach (FileInfo file in info) {
			if (file.Name.Contains("IslandSave")) {
				// Removes every .xml file whose name contains "IslandSave", numbered or not.
				File.Delete(SavePath + "//" + file.Name);
			}
		}
	}
}

/*
 * Keeps a plant's identity and procedural seed on its object and records both, with its position
 * and rotation, in the shared catalog.
 */
using UnityEngine;

public class PlantInfo : MonoBehaviour {
	public int Identity { get; set; }
	public int ProceduralSeed { get; private set; }

	public void Create(int identity, int procSeed, Tuple<int, int> leafRegion, Vector3 position, Vector3 rotation, bool destroyWhenDone) {
		Identity = identity;
		ProceduralSeed = procSeed;
		// Assigning by key replaces any earlier record for this identity.
		Services.PlantInfoCatalog.Infos[identity] = new PlantInfoStruct(identity, procSeed, position, rotation);
	}
}

using System.Collections;
using UnityEngine;

public class StemCreator : MonoBehaviour, IGeneUser {
	/// <summary>
	/// Seconds the stem takes to grow one level of depth.
	/// </summary>
	public float GrowthTime = 0.5f;

	public bool Build() {
		var info = GetComponent<PlantInfo>();
		var seed = Services.SeedVault.Get(info.Identity);
		FlowerSpawn[] flowers;
		int height;
		var mesh = MeshConstruction.BuildStemMesh(seed, transform.position, info.ProceduralSeed, out flowers, out height);
		GetComponent<MeshFilter>().sharedMesh = mesh;
		StartCoroutine(Grow(flowers, height));
		return true;
	}

	IEnumerator Grow(FlowerSpawn[] flowers, int height) {
		/// Wait a frame so the flower creator has built its flower mesh.
		yield return null;
		var events = GetComponent<PlantEventSystem>();
		foreach (var spawn in flowers) {
			events.Raise(new PlaceFlowerEvent(spawn.vertex, spawn.rotation, spawn.height, Time.timeSinceLevelLoad + spawn.time * GrowthTime));
		}
		yield return new WaitForSeconds(height * GrowthTime);
		events.Raise(new DoneGrowingEvent());
	}
}

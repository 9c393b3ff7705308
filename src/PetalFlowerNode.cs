/*
 * Spawns a flower after a delay, through SpawnFlowerImmediate when InstantFirstBloom is set, and
 * through SpawnFlower otherwise.
 */
using System.Collections;
using UnityEngine;

public class PetalFlowerNode : FlowerNode {
	public float BloomTime;
	public bool InstantFirstBloom;
	public float Intensity;

	public void DelayedSpawnFlower(Mesh mesh, float delay) {
		StartCoroutine(SpawnAfter(mesh, delay));
	}

	IEnumerator SpawnAfter(Mesh mesh, float delay) {
		yield return new WaitForSeconds(delay);
		if (InstantFirstBloom) {
			SpawnFlowerImmediate(mesh);
		} else {
			SpawnFlower(mesh);
		}
	}
}

/*
 * Value record of one plant's identity, procedural seed, position and Euler rotation, as stored in
 * the catalog and passed to Populate.
 */
using UnityEngine;

public struct PlantInfoStruct {
	public int Identity;
	public int ProceduralSeed;
	public Vector3 Position;
	/// <summary>Euler angles of the plant.</summary>
	public Vector3 Rotation;

	public PlantInfoStruct(int identity, int procSeed, Vector3 position, Vector3 rotation) {
		Identity = identity;
		ProceduralSeed = procSeed;
		Position = position;
		Rotation = rotation;
	}
}

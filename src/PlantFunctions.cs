using System;
using UnityEngine;

public static class PlantFunctions {
	/// <summary>
	/// A seed for the plant's procedural choices, the same for the same pose.
	/// </summary>
	public static int GenerateProceduralSeed(Vector3 position, Quaternion rotation) {
		float[] values = { position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w };
		int hash = 17;
		foreach (var value in values) {
			hash = unchecked(hash * 31 + BitConverter.SingleToInt32Bits(value == 0 ? 0f : value));
		}
		return hash & int.MaxValue;
	}
}

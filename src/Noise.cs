/*
 * Builds a width by height grid of Perlin noise that wraps at its edges.
 */
using UnityEngine;

public static class Noise {
	/// <summary>
	/// Perlin noise in [0, 1] that tiles: each point blends the four wrapped samples with bilinear weights.
	/// </summary>
	public static float[,] GenerateTilableNoise(int width, int height, float scale) {
		var noise = new float[width, height];
		var min = float.MaxValue;
		var max = float.MinValue;
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				float u = (float)x / width;
				float v = (float)y / height;
				// Each term samples shifted by one period and is weighted toward its own corner:
				// at u = 0 only the unshifted samples count, and near u = 1 the shifted ones do,
				// so opposite edges match.
				float value = Sample(u, v, scale) * (1 - u) * (1 - v)
					+ Sample(u - 1, v, scale) * u * (1 - v)
					+ Sample(u - 1, v - 1, scale) * u * v
					+ Sample(u, v - 1, scale) * (1 - u) * v;
				noise[x, y] = value;
				min = System.Math.Min(min, value);
				max = System.Math.Max(max, value);
			}
		}
		// This rescales the grid to span exactly 0..1; if every value is equal, as in a 1 by 1
		// grid, the values are left unscaled.
		if (max > min) {
			for (int x = 0; x < width; x++) {
				for (int y = 0; y < height; y++) {
					noise[x, y] = (noise[x, y] - min) / (max - min);
				}
			}
		}
		return noise;
	}

	static float Sample(float u, float v, float scale) {
		return Mathf.PerlinNoise((u + 1) * scale, (v + 1) * scale);
	}
}

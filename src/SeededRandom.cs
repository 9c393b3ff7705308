/*
 * Wraps System.Random with a fixed seed, so the same seed replays the same sequence of draws.
 */
using System;

public class SeededRandom {
	private const int SAMPLE_STEPS = 1 << 24;
	private Random _Random;

	public SeededRandom(int seed) {
		_Random = new Random(seed);
	}

	public float Range(float min, float max) {
		return min + (max - min) * Sample();
	}

	public int Next() {
		return _Random.Next();
	}

	public int Next(int max) {
		return _Random.Next(max);
	}

	public int Next(int min, int max) {
		return _Random.Next(min, max);
	}

	/// <summary>
	/// A float in [0, 1).
	/// </summary>
	public float Sample() {
		// Picks one of 2^24 evenly spaced steps, which a float holds exactly; for example 8388608
		// gives 0.5.
		return _Random.Next(SAMPLE_STEPS) / (float)SAMPLE_STEPS;
	}
}

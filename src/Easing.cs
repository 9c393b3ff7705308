/*
 * Easing curves on t clamped to 0..1; e.g. EaseInOut(0.25, 2) = EaseIn(0.5, 2) / 2 = 0.125, and it
 * mirrors above 0.5.
 */
using System;
using UnityEngine;

public static class Easing {
	public static float EaseIn(float t, float power) {
		return (float)Math.Pow(Mathf.Clamp01(t), power);
	}

	public static float EaseOut(float t, float power) {
		return 1 - (float)Math.Pow(1 - Mathf.Clamp01(t), power);
	}

	public static float EaseInOut(float t, float power) {
		t = Mathf.Clamp01(t);
		return t < 0.5f ? EaseIn(t * 2, power) / 2 : 1 - EaseIn((1 - t) * 2, power) / 2;
	}
}

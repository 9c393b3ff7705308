/*
 * Breeds gene value sets by reflection. Mix walks each public field of parent1's runtime type,
 * blends or picks the two parents' values, may pass the result through Mutate, and then writes it
 * into baby.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public abstract class GeneValues {
	private const float MUTATION_CHANCE = 0.1f;

	/// <summary>
	/// Fills the baby field by field from the two parents; when mutating, now and then a field changes a little.
	/// </summary>
	public static void Mix<T>(T parent1, T parent2, ref T baby, bool mutate) where T : GeneValues {
		foreach (var field in parent1.GetType().GetFields()) {
			var first = field.GetValue(parent1);
			var second = field.GetValue(parent2);
			object value;
			if (field.FieldType == typeof(Allele)) {
				value = new Allele((Allele)first, (Allele)second);
			} else if (field.FieldType == typeof(HSVColor)) {
				var near = (HSVColor)second;
				// Shifts the second hue by whole units to lie within 0.5 of the first, so 0.9 and
				// 0.1 become 0.9 and 1.1, and the blend goes the short way round.
				near.h -= (float)Math.Round(near.h - ((HSVColor)first).h);
				value = HSVColor.Lerp((HSVColor)first, near, Random.value);
			} else {
				value = Random.value < 0.5f ? first : second;
			}
			if (mutate && Random.value < MUTATION_CHANCE) {
				value = Mutate(value);
			}
			field.SetValue(baby, value);
		}
	}

	static object Mutate(object value) {
		// An Allele is changed in place to a DominanceAdjust of -1, 0 or 1. Floats and ints are
		// scaled by 0.9 to 1.1, and any other type passes through unchanged.
		if (value is Allele) {
			((Allele)value).DominanceAdjust = Random.Range(-1, 2);
		} else if (value is float) {
			return (float)value * Random.Range(0.9f, 1.1f);
		} else if (value is int) {
			return (int)Math.Round((int)value * Random.Range(0.9f, 1.1f));
		}
		return value;
	}
}

/*
 * Produces random gene values between a lower and an upper bound object. MixTwoGeneValues walks
 * the public fields by reflection and picks, for each supported type, a value between the two
 * bounds using the seeded generator. Each subclass wraps the result in its own gene type. Draws
 * happen in the order GetFields returns the fields, and that order fixes which random number each
 * field receives.
 */
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public abstract class SeededValuesCreator<T> where T : GeneValues {
	public T LowerValues;
	public T UpperValues;
	public abstract Gene GetGeneForSeed(SeededRandom seed);

	protected GeneValues MixTwoGeneValues(SeededRandom seeded) {
		// Built from LowerValues' runtime type, which needs a parameterless constructor. Fields of
		// unlisted types keep their defaults.
		var newValues = Activator.CreateInstance(LowerValues.GetType());
		var fields = LowerValues.GetType().GetFields();
		foreach (var field in fields) {
			if (field.FieldType == typeof(float)) {
				var first = (float)field.GetValue(LowerValues);
				var second = (float)field.GetValue(UpperValues);
				var rand = seeded.Range(0.0f, 1.0f);
				// Example: bounds 2 and 6 with rand 0.25 give 3.
				var newVal = Mathf.Lerp(first, second, rand);
				field.SetValue(newValues, newVal); 
			} 
			else if (field.FieldType == typeof(int)) {
				var first = (int)field.GetValue(LowerValues);
				var second = (int)field.GetValue(UpperValues);
				var rand = seeded.Range(0.0f, 1.0f);
				// Bounds 1 and 4 with rand 0.5 give 2.5, and Mathf.Round turns that into 2 because
				// halfway values go to the even number.
				var newVal = (int)Mathf.Round(Mathf.Lerp(first, second, rand));
				field.SetValue(newValues, newVal);
			} 
			else if (field.FieldType == typeof(bool)) {
				var first = (bool)field.GetValue(LowerValues);
				var second = (bool)field.GetValue(UpperValues);
				// A fair choice between the two bounds' values, with no blending.
				var newVal = seeded.Next(0, 2) == 0 ? first : second;
				field.SetValue(newValues, newVal);
			}
			else if (field.FieldType == typeof(Allele)) {
				var first = ((Allele)field.GetValue(LowerValues)).IncompleteDominance;
				var second = ((Allele)field.GetValue(UpperValues)).IncompleteDominance;
				// The + 1 lets the upper dominance value itself be drawn, since Next excludes its
				// upper bound, as the Next(0, 2) coin flip above relies on.
				var rand = seeded.Next(first, second + 1);
				field.SetValue(newValues, new Allele(rand));
			}
			else if (field.FieldType == typeof(HSVColor)) {
				var first = (HSVColor)field.GetValue(LowerValues);
				var second = (HSVColor)field.GetValue(UpperValues);
				var rand = seeded.Range(0.0f, 1.0f);

				field.SetValue(newValues, HSVColor.Lerp(first, second, rand));
			}
		}
		return (GeneValues)newValues;
	}
}

[Serializable]
class SeededStemValuesCreator : SeededValuesCreator<StemGeneValues> {
	/// <summary>
	/// Starts with default-constructed bounds. The serializable public fields can then be filled
	/// from serialized data.
	/// </summary>
	public SeededStemValuesCreator() {

		LowerValues = new StemGeneValues();
		UpperValues = new StemGeneValues();
	}
	
	override public Gene GetGeneForSeed(SeededRandom seed) {
		var generatedValues = MixTwoGeneValues(seed);
		// The cast holds because the mixed values were created from LowerValues' runtime type, a
		// StemGeneValues.
		return new HybridStemGene((StemGeneValues)generatedValues);
	}
}

[Serializable]
class SeededPetalValuesCreator : SeededValuesCreator<PetalFlowerGeneValues> {
	public SeededPetalValuesCreator() {

		LowerValues = new PetalFlowerGeneValues();
		UpperValues = new PetalFlowerGeneValues();
	}
	
	override public Gene GetGeneForSeed(SeededRandom seed) {
		var generatedValues = MixTwoGeneValues(seed);
		return new PetalFlowerGene((PetalFlowerGeneValues)generatedValues);
	}
}

[Serializable]
class SeededStemColorValuesCreator : SeededValuesCreator<StemColorGeneValues> {
	public SeededStemColorValuesCreator() {

		LowerValues = new StemColorGeneValues();
		UpperValues = new StemColorGeneValues();
	}
	
	override public Gene GetGeneForSeed(SeededRandom seed) {
		var generatedValues = MixTwoGeneValues(seed);
		return new StemColorHybridGene((StemColorGeneValues)generatedValues);
	}
}


[Serializable]
class SeededFlowerColorValuesCreator : SeededValuesCreator<FlowerColorGeneValues> {
	public SeededFlowerColorValuesCreator() {

		LowerValues = new FlowerColorGeneValues();
		UpperValues = new FlowerColorGeneValues();
	}
	
	override public Gene GetGeneForSeed(SeededRandom seed) {
		var generatedValues = MixTwoGeneValues(seed);
		return new FlowerColorHybridGene((FlowerColorGeneValues)generatedValues);
	}
}

/*
 * Abstract base of the serializable genes; the XmlInclude list lets XML serialization write and
 * read the four concrete gene types through this base.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlInclude(typeof(StemColorHybridGene)), XmlInclude(typeof(HybridStemGene)), XmlInclude(typeof(PetalFlowerGene)), XmlInclude(typeof(FlowerColorHybridGene))]
public abstract class Gene : IGene {

	public abstract Type SortingType { get; }
	[XmlIgnore]
	public abstract GeneValues GeneValues { get; set; }
	public abstract bool MixWith(IGene otherGene, out IGene babyGene, bool mutate);
	public abstract bool CompareWith(IGene gene);

	/// <summary>
	/// Similarity of two genes summed over their values' fields (each 0..1), weighted by the number of fields compared.
	/// </summary>
	public static GeneComparisonStruct WeightedCompare(IGene gene1, IGene gene2) {
		var values1 = gene1.GeneValues;
		var values2 = gene2.GeneValues;
		var comparison = new GeneComparisonStruct(0, 0);
		// Fields are read from the first gene's values type, so both genes must hold values of
		// that type or GetValue throws.
		foreach (var field in values1.GetType().GetFields()) {
			var similarity = FieldSimilarity(field.GetValue(values1), field.GetValue(values2));
			// Fields of any other type score -1 and are left out of both the sum and the weight.
			if (similarity < 0) continue;
			comparison.Similarity += similarity;
			comparison.Weight++;
		}
		return comparison;
	}

	static float FieldSimilarity(object first, object second) {
		if (first is Allele) {
			return Allele.PercentDifference((Allele)first, (Allele)second);
		}
		if (first is HSVColor) {
			var difference = ((HSVColor)first).Difference((HSVColor)second);
			// Takes the mean of the channel differences; e.g. hues 0.1 apart, saturations 0.2
			// apart and equal values give 1 - 0.3/3 = 0.9.
			return 1 - (difference.h + difference.s + difference.v) / 3;
		}
		if (first is bool) {
			return (bool)first == (bool)second ? 1 : 0;
		}
		if (first is int || first is float) {
			var a = Convert.ToSingle(first);
			var b = Convert.ToSingle(second);
			var max = Math.Max(Math.Abs(a), Math.Abs(b));
			// For example, 6 against 9 gives 1 - 3/9 = 0.67; two zeros count as equal.
			return max == 0 ? 1 : Mathf.Clamp01(1 - Math.Abs(a - b) / max);
		}
		return -1;
	}

	public static bool VerifyIntegrity(IGene gene) {
		if (gene == null || gene.GeneValues == null) return false;
		foreach (var field in gene.GeneValues.GetType().GetFields()) {
			// A gene fails if its values are missing or any of its Allele fields is null.
			if (field.FieldType == typeof(Allele) && field.GetValue(gene.GeneValues) == null) return false;
		}
		return true;
	}
}

/*
 * A flower color gene backed by one serializable values object that its color properties read
 * through. Crossing two such genes mixes their values into a new object, and two genes count as
 * alike when their weighted similarity is over 90%.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class FlowerColorHybridGene : BaseFlowerColorGene {

	private FlowerColorHybridGene() { }
	public FlowerColorHybridGene(FlowerColorGeneValues values) {
		ColorValues = values;
	}

	public FlowerColorHybridGene(FlowerColorHybridGene parent1, FlowerColorHybridGene parent2, bool mutate) {
		FlowerColorGeneValues babyGene = new FlowerColorGeneValues();
		FlowerColorGeneValues.Mix(parent1.ColorValues, parent2.ColorValues, ref babyGene, mutate);
		ColorValues = babyGene;
	}

	[XmlIgnore]
	override public HSVColor BaseHSVColor {
		get { return ColorValues.BaseColor; }
	}
	[XmlIgnore]
	override public HSVColor TipHSVColor {
		get { return ColorValues.TipColor; }
	}
	[XmlIgnore]
	override public bool Gradient {
		// Gradient is on only when the allele's dominance is exactly 1.
		get { return ColorValues.Gradient.Dominance == 1; }
	}

	public FlowerColorGeneValues ColorValues { get; set; }
	[XmlIgnore]
	override public GeneValues GeneValues {
		get { return ColorValues; }
		set {
			// Values of any other type, including subclasses, are ignored and the old values are
			// kept.
			if (value.GetType() == typeof(FlowerColorGeneValues)) {
				ColorValues = value as FlowerColorGeneValues;
			}
		}
	}

	override public bool MixWith(IGene otherGene, out IGene babyGene, bool mutate) {
		// Only an exact FlowerColorHybridGene can be mixed with; otherwise babyGene is null and
		// the result is false.
		if (otherGene.GetType() == typeof(FlowerColorHybridGene)) {
			babyGene = new FlowerColorHybridGene(this, otherGene as FlowerColorHybridGene, mutate);
			return true;
		}
		babyGene = null;
		return false;
	}

	override public bool CompareWith(IGene gene) {
		return gene is FlowerColorHybridGene && WeightedCompare(this, gene).Percent > 0.9f;
	}
}

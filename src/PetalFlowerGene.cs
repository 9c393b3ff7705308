/*
 * A petal flower gene backed by one serializable PetalFlowerGeneValues object. Its properties read
 * that object directly, with each allele read as a flag that is true only at dominance 1. Crossing
 * mixes two such genes' values into a new one, and likeness needs a weighted similarity over 90%.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class PetalFlowerGene : BaseFlowerGene {

	private PetalFlowerGene() { }
	public PetalFlowerGene(PetalFlowerGeneValues values) {
		PetalValues = values;
	}

	public PetalFlowerGene(PetalFlowerGene parent1, PetalFlowerGene parent2, bool mutate) {
		PetalFlowerGeneValues babyGene = new PetalFlowerGeneValues();
		PetalFlowerGeneValues.Mix(parent1.PetalValues, parent2.PetalValues, ref babyGene, mutate);
		PetalValues = babyGene;
	}

	[XmlIgnore]
	public int Count { get { return PetalValues.Count; } }
	[XmlIgnore]
	public bool Spiraled { get { return PetalValues.Spiraled.Dominance == 1; } }
	[XmlIgnore]
	public bool TightSpiral { get { return PetalValues.TightSpiral.Dominance == 1; } }
	[XmlIgnore]
	public bool Clockwise { get { return PetalValues.Clockwise.Dominance == 1; } }
	[XmlIgnore]
	public float UpperAngle { get { return PetalValues.UpperAngle; } }
	[XmlIgnore]
	public float PetalAngle { get { return PetalValues.PetalAngle; } }
	[XmlIgnore]
	public float SpreadAngle { get { return PetalValues.SpreadAngle; } }
	[XmlIgnore]
	public float TipWidth { get { return PetalValues.TipWidth; } }
	[XmlIgnore]
	public float TipHeight { get { return PetalValues.TipHeight; } }
	[XmlIgnore]
	public float Height { get { return PetalValues.Height; } }
	[XmlIgnore]
	public float TipAngle { get { return PetalValues.TipAngle; } }
	[XmlIgnore]
	public float WrapAngle { get { return PetalValues.WrapAngle; } }

	/// <summary>
	/// Only this property reaches the XML; the readers above and GeneValues are all marked
	/// XmlIgnore.
	/// </summary>
	public PetalFlowerGeneValues PetalValues { get; set; }
	[XmlIgnore]
	override public GeneValues GeneValues {
		get { return PetalValues; }
		set {
			// A values object of any other type is dropped silently, leaving PetalValues as it
			// was.
			if (value.GetType() == typeof(PetalFlowerGeneValues)) {
				PetalValues = value as PetalFlowerGeneValues;
			}
		}
	}

	override public bool MixWith(IGene otherGene, out IGene babyGene, bool mutate) {
		// An exact PetalFlowerGene partner is required; otherwise the baby is null and false is
		// returned.
		if (otherGene.GetType() == typeof(PetalFlowerGene)) {
			babyGene = new PetalFlowerGene(this, otherGene as PetalFlowerGene, mutate);
			return true;
		}
		babyGene = null;
		return false;
	}

	override public bool CompareWith(IGene gene) {
		// A different gene type never counts as alike, however close its values are.
		return gene is PetalFlowerGene && WeightedCompare(this, gene).Percent > 0.9f;
	}
}

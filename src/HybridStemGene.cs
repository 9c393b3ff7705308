/*
 * A stem gene backed by one serializable StemGeneValues object. Each override reads a field
 * directly, turning alleles into flags that are true only at dominance 1, and builds the base
 * chunk size from width and height. Crossing two such genes mixes their values into a new object,
 * and two count as alike when their weighted similarity exceeds 90%.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class HybridStemGene : BaseStemGene {

	private HybridStemGene() { }
	public HybridStemGene(StemGeneValues values) {
		StemValues = values;
	}

	public HybridStemGene(HybridStemGene parent1, HybridStemGene parent2, bool mutate) {
		StemGeneValues babyGene = new StemGeneValues();
		StemGeneValues.Mix(parent1.StemValues, parent2.StemValues, ref babyGene, mutate);
		StemValues = babyGene;
	}

	[XmlIgnore]
	override public int BranchAngle { get { return StemValues.BranchAngle; } }
	[XmlIgnore]
	override public int AngleRandom { get { return StemValues.AngleRandom; } }
	[XmlIgnore]
	override public int MaxDepth { get { return StemValues.MaxDepth; } }
	[XmlIgnore]
	override public int BranchSpacing { get { return StemValues.BranchSpacing; } }
	[XmlIgnore]
	override public int BranchChange { get { return StemValues.BranchChange; } }
	[XmlIgnore]
	override public int BudSpacing { get { return StemValues.BudSpacing; } }
	[XmlIgnore]
	override public bool Stunted { get { return StemValues.Stunted.Dominance == 1; } }
	[XmlIgnore]
	override public bool NoBranches { get { return StemValues.NoBranches.Dominance == 1; } }
	[XmlIgnore]
	override public float BranchStunting { get { return StemValues.BranchStunting; } }
	[XmlIgnore]
	override public bool Straight { get { return StemValues.Straight.Dominance == 1; } }
	[XmlIgnore]
	override public Vector3 BaseChunkSize {
		// Width serves for both x and z, so chunks have a square footprint; e.g. width 0.2 and
		// height 0.5 give (0.2, 0.5, 0.2).
		get { return new Vector3(StemValues.ChunkWidth, StemValues.ChunkHeight, StemValues.ChunkWidth); }
	}
	[XmlIgnore]
	override public int Twist { get { return StemValues.Twist; } }
	[XmlIgnore]
	override public bool Clockwise { get { return StemValues.Clockwise.Dominance == 1; } }
	[XmlIgnore]
	override public bool Counterclockwise { get { return StemValues.Counterclockwise.Dominance == 1; } }
	[XmlIgnore]
	override public float Trunk { get { return StemValues.Trunk; } }
	[XmlIgnore]
	override public float FirstBranch { get { return StemValues.FirstBranch; } }
	[XmlIgnore]
	override public bool CrookedBase { get { return StemValues.CrookedBase.Dominance == 1; } }

	/// <summary>
	/// This is the only member of the class written to XML; the overrides above are all marked
	/// XmlIgnore and derive from it.
	/// </summary>
	public StemGeneValues StemValues { get; set; }
	[XmlIgnore]
	override public GeneValues GeneValues {
		get { return StemValues; }
		set {
			// The type check is exact: any other values object is ignored and StemValues stays as
			// it was.
			if (value.GetType() == typeof(StemGeneValues)) {
				StemValues = value as StemGeneValues;
			}
		}
	}

	override public bool MixWith(IGene otherGene, out IGene babyGene, bool mutate) {
		// Mixing needs an exact HybridStemGene partner; a subclass or any other gene yields false
		// and a null baby.
		if (otherGene.GetType() == typeof(HybridStemGene)) {
			babyGene = new HybridStemGene(this, otherGene as HybridStemGene, mutate);
			return true;
		}
		babyGene = null;
		return false;
	}

	override public bool CompareWith(IGene gene) {
		// Sharing the exact type is not enough; the WeightedCompare percent must also exceed 0.9.
		return gene is HybridStemGene && WeightedCompare(this, gene).Percent > 0.9f;
	}
}

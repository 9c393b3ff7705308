/*
 * A stem colour gene whose colours live in a StemColorGeneValues object. BaseColor, TipColor and
 * GeneValues read and write through to it. It breeds through StemColorGeneValues.Mix and judges
 * similarity with per-channel thresholds. The forwarding properties are XmlIgnore, so only
 * StemValues carries the data in XML.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class StemColorHybridGene : BaseStemColorGene {

	private StemColorHybridGene () { }
	public StemColorHybridGene(StemColorGeneValues values) {
		StemValues = values;
		
	}
	/// <summary>
	/// StemValues must be created first, because the colour setters write into it.
	/// </summary>
	public StemColorHybridGene(Color baseColor, Color tipColor) {
		StemValues = new StemColorGeneValues();
		BaseColor = new HSVColor(baseColor);
		TipColor = new HSVColor(tipColor);
	}

	public StemColorHybridGene (StemColorHybridGene parent1, StemColorHybridGene parent2, bool mutate) {
		var parent1Values = parent1.StemValues;
		var parent2Values = parent2.StemValues;

		StemColorGeneValues babyGene = new StemColorGeneValues();
		StemColorGeneValues.Mix(parent1Values, parent2Values, ref babyGene, mutate);

		StemValues = babyGene;
	}

	[XmlIgnore]
	override public HSVColor BaseColor {
		get { return StemValues.BaseColor; }
		protected set { StemValues.BaseColor = value; }
	}
	[XmlIgnore]
	override public HSVColor TipColor {
		get { return StemValues.TipColor; }
		protected set { StemValues.TipColor = value; }
	}

	public StemColorGeneValues StemValues { get; set; }
	[XmlIgnore]
	override public GeneValues GeneValues { 
		get { return StemValues; }
		set {
			// Only an exact StemColorGeneValues is accepted. Any other type is ignored without
			// error.
			if (value.GetType() == typeof(StemColorGeneValues)) {
				StemValues = value as StemColorGeneValues;
			}
		}
	}

	override public bool MixWith(IGene otherGene, out IGene babyGene, bool mutate) {
		// Needs an exact type match. Any other gene gives a null baby and false.
		if (otherGene.GetType() == typeof(StemColorHybridGene)) {
			var tOtherGene = otherGene as StemColorHybridGene;
			babyGene = new StemColorHybridGene(this, tOtherGene, mutate);
			return true;
		}
		babyGene = null;
		return false;
	}

	override public bool CompareWith(IGene gene) {
		// Every channel of both colours must differ by strictly less than these limits. For
		// example, a tip hue difference of 0.04 with a saturation difference of 0.12 is not
		// similar.
		var tHueCheck = 0.05f;
		var tSaturationCheck = 0.1f; 
		var tValCheck = 0.1f;

		var tCompareGene = gene as StemColorHybridGene;

		var tipColorDifference = this.TipColor.Difference(tCompareGene.TipColor);
		var baseColorDifference = BaseColor.Difference(tCompareGene.BaseColor);

		var similar = tipColorDifference.h < tHueCheck &&
					  tipColorDifference.s < tSaturationCheck &&
					  tipColorDifference.v < tValCheck &&
				      baseColorDifference.h < tHueCheck &&
					  baseColorDifference.s < tSaturationCheck &&
					  baseColorDifference.v < tValCheck;
		return similar;
	}
}

/*
 * Flower color values: base and tip colors and the gradient allele, with their defaults.
 */
using System;

[Serializable]
public class FlowerColorGeneValues : GeneValues {
	public HSVColor BaseColor = new HSVColor(0.9f, 0.6f, 0.9f);
	public HSVColor TipColor = new HSVColor(0.15f, 0.5f, 1f);
	public Allele Gradient = new Allele(-1);
}

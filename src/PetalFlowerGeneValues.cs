/*
 * Petal values with their defaults: six petals, three alleles starting at -1, and floats for the
 * angles, tip size and height.
 */
using System;

[Serializable]
public class PetalFlowerGeneValues : GeneValues {
	public int Count = 6;
	public Allele Spiraled = new Allele(-1);
	public Allele TightSpiral = new Allele(-1);
	public Allele Clockwise = new Allele(-1);
	public float UpperAngle = 20f;
	public float PetalAngle = 40f;
	public float SpreadAngle = 60f;
	public float TipWidth = 0.1f;
	public float TipHeight = 0.15f;
	public float Height = 0.02f;
	public float TipAngle = 20f;
	public float WrapAngle = 10f;
}

/*
 * Serializable set of stem-shape numbers and six alleles, with defaults given by the field
 * initializers and every allele starting at -1.
 */
using System;

[Serializable]
public class StemGeneValues : GeneValues {
	public int BranchAngle = 15;
	public int AngleRandom = 10;
	public int MaxDepth = 8;
	public int BranchSpacing = 3;
	public int BranchChange = 1;
	public int BudSpacing = 3;
	public int Twist = 30;
	public float BranchStunting = 0.5f;
	public float Trunk = 0.5f;
	public float FirstBranch = 0.4f;
	public float ChunkWidth = 0.1f;
	public float ChunkHeight = 0.3f;
	public Allele Stunted = new Allele(-1);
	public Allele NoBranches = new Allele(-1);
	public Allele Straight = new Allele(-1);
	public Allele Clockwise = new Allele(-1);
	public Allele Counterclockwise = new Allele(-1);
	public Allele CrookedBase = new Allele(-1);
}

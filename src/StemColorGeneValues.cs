/*
 * Serializable pair of HSV colours for a stem's base and its tip.
 */
using System;
using UnityEngine;

[Serializable]
public class StemColorGeneValues : GeneValues  {
	public HSVColor BaseColor;
	public HSVColor TipColor;

}

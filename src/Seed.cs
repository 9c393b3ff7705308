/*
 * Stores genes keyed by their sorting type. It builds a seed from a gene array or by crossing two
 * parents, checks that the critical gene types exist, and scores two seeds' similarity as a
 * weighted ratio.
 */
using System;
using System.Collections.Generic;

public class Seed {
	public readonly Dictionary<Type, IGene> Genes;

	public Seed(IGene[] genes) {
		Genes = new Dictionary<Type, IGene>();
		foreach (var gene in genes) {
			// Dictionary.Add throws if two genes share a SortingType.
			Genes.Add(gene.SortingType, gene);
		}
	}

	public Seed(Seed parent1, Seed parent2, bool mutate) {
		Genes = new Dictionary<Type, IGene>();
		// Only parent1's gene types are crossed. parent2 must contain every one of them, or the
		// indexer throws.
		var types = parent1.Genes.Keys;
		foreach (var type in types) {
			IGene babyGene;
			parent1.Genes[type].MixWith(parent2.Genes[type], out babyGene, mutate);
			Genes.Add(type, babyGene);
		}
	}

	public static bool VerifyIntegrity(Seed seed) {
		var criticalGenes = new Type[] {
			typeof(BaseStemGene),
			typeof(BaseStemColorGene),
			typeof(BaseFlowerColorGene),
			typeof(BaseFlowerGene)
		};

		foreach (var gene in criticalGenes) {
			if (!seed.Genes.ContainsKey(gene)) return false;
		}

		return true;
	}

	public static float CompareSeeds(Seed seed1, Seed seed2) {
		var totalWeight = 0.0f;
		var totalSimilarity = 0.0f;
		foreach (var type in seed1.Genes.Keys) {
			var gene1 = seed1.Genes[type];
			var gene2 = seed2.Genes[type];

			GeneComparisonStruct geneComparison = Gene.WeightedCompare(gene1, gene2);
			totalSimilarity += geneComparison.Similarity;
			totalWeight += geneComparison.Weight;
		}

		// A weighted average over all genes. If the total weight is zero, the result is NaN.
		var similarityPercent = totalSimilarity / totalWeight;
		return similarityPercent;
	}
}

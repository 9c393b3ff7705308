/// <summary>
/// Contract for genes: a sorting type, values, crossing with another gene, and a likeness test.
/// </summary>
public interface IGene {
	System.Type SortingType { get; }
	GeneValues GeneValues { get; set; }
	bool MixWith(IGene otherGene, out IGene babyGene, bool mutate);
	bool CompareWith(IGene gene);
}

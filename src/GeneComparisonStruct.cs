/// <summary>
/// Holds a gene comparison's similarity and weight. Percent is their ratio, so a weight of 0 gives
/// Infinity or NaN.
/// </summary>
public struct GeneComparisonStruct {
	public float Similarity;
	public float Weight;

	public GeneComparisonStruct (float similarity, float weight) {
		Similarity = similarity;
		Weight = weight;
	}

	public float Percent {
		get { return Similarity / Weight;}
	}
}

using UnityEngine;

/// <summary>
/// A plant's gene of one kind, made from its seeded values creator and seed.
/// </summary>
abstract class GeneCreator<T, TValues> : MonoBehaviour, IGeneCreator where T : SeededValuesCreator<TValues>, new() where TValues : GeneValues {
	public int Seed;
	public T Values = new T();

	public IGene Gene {
		get { return Values.GetGeneForSeed(new SeededRandom(Seed)); }
	}
}

class StemGeneCreator : GeneCreator<SeededStemValuesCreator, StemGeneValues> { }

class PetalGeneCreator : GeneCreator<SeededPetalValuesCreator, PetalFlowerGeneValues> { }

class StemColorGeneCreator : GeneCreator<SeededStemColorValuesCreator, StemColorGeneValues> { }

class FlowerColorGeneCreator : GeneCreator<SeededFlowerColorValuesCreator, FlowerColorGeneValues> { }

using UnityEngine;

/// <summary>
/// A plant's gene of one kind, made from its seeded values creator and seed.
/// </summary>
public abstract class GeneCreator : MonoBehaviour, IGeneCreator {
	public int Seed;

	public IGene Gene {
		get { return GeneForSeed(new SeededRandom(Seed)); }
	}

	protected abstract Gene GeneForSeed(SeededRandom seeded);
}

class StemGeneCreator : GeneCreator {
	public SeededStemValuesCreator Values = new SeededStemValuesCreator();

	protected override Gene GeneForSeed(SeededRandom seeded) {
		return Values.GetGeneForSeed(seeded);
	}
}

class PetalGeneCreator : GeneCreator {
	public SeededPetalValuesCreator Values = new SeededPetalValuesCreator();

	protected override Gene GeneForSeed(SeededRandom seeded) {
		return Values.GetGeneForSeed(seeded);
	}
}

class StemColorGeneCreator : GeneCreator {
	public SeededStemColorValuesCreator Values = new SeededStemColorValuesCreator();

	protected override Gene GeneForSeed(SeededRandom seeded) {
		return Values.GetGeneForSeed(seeded);
	}
}

class FlowerColorGeneCreator : GeneCreator {
	public SeededFlowerColorValuesCreator Values = new SeededFlowerColorValuesCreator();

	protected override Gene GeneForSeed(SeededRandom seeded) {
		return Values.GetGeneForSeed(seeded);
	}
}

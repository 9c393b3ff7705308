/// <summary>
/// A source of one gene, such as the seeded creators on a plant.
/// </summary>
public interface IGeneCreator {
	IGene Gene { get; }
}

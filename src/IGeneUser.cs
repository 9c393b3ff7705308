/// <summary>
/// A plant part that builds itself; StemCreator builds its stem mesh here.
/// </summary>
public interface IGeneUser {
	bool Build();
}

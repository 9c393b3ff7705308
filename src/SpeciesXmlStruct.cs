/// <summary>
/// Serializable pair of a species name and the seed identities that belong to it.
/// </summary>
public struct SpeciesXmlStruct
{
	public string name;
	public int[] identities;
}

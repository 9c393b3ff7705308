/// <summary>
/// A struct with no fields, so its values carry no data.
/// </summary>
public struct PlantXmlStruct
{
}

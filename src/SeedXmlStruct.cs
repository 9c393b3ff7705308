/*
 * Lets XML serialization read and write a seed's genes: the Genes property exposes the IGene array
 * as Gene elements by casting each one, and a null array stays null.
 */
using System.Xml.Serialization;

public struct SeedXmlStruct
{
	[XmlIgnore]
	public IGene[] genes;

	[XmlArray("Genes"), XmlArrayItem("Gene")]
	public Gene[] Genes
	{
		get
		{
			if (genes == null) return null;
			var result = new Gene[genes.Length];
			for (int i = 0; i < genes.Length; i++)
			{
				result[i] = (Gene)genes[i];
			}
			return result;
		}
		set { genes = value; }
	}
}

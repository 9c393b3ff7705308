/*
 * Base for flower color genes: base and tip colors and a gradient flag, set only by subclasses,
 * and all sorted under this one type.
 */
using System.Xml.Serialization;

public abstract class BaseFlowerColorGene : Gene {
	protected BaseFlowerColorGene() { }

	[XmlIgnore]
	public virtual HSVColor BaseHSVColor { get; protected set; }

	[XmlIgnore]
	public virtual HSVColor TipHSVColor { get; protected set; }

	[XmlIgnore]
	public virtual bool Gradient { get; protected set; }

	public override System.Type SortingType {
		get { return typeof(BaseFlowerColorGene); }
	}
}

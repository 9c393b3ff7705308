/*
 * Abstract base for stem color genes that exposes base and tip HSV colors set by subclasses, keeps
 * them out of XML, and sorts under BaseStemColorGene.
 */
using UnityEngine;
using System.Xml.Serialization;

public abstract class BaseStemColorGene : Gene
{
    // constructor
    protected BaseStemColorGene()
    {

    }

    [XmlIgnore]
    public virtual HSVColor BaseColor { get; protected set; }

    [XmlIgnore]
    public virtual HSVColor TipColor { get; protected set; }

    public override System.Type SortingType
    {
        get
        {
            return typeof(BaseStemColorGene);
        }
    }
}

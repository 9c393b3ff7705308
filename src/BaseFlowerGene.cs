/*
 * Abstract base for flower genes that reports BaseFlowerGene as the SortingType, so subclasses
 * that don't override it group under one type.
 */
using UnityEngine;
using System.Xml.Serialization;

public abstract class BaseFlowerGene : Gene
{
    // constructor
    protected BaseFlowerGene()
    {

    }

    public override System.Type SortingType
    {
        get
        {
            return typeof(BaseFlowerGene);
        }
    }
}

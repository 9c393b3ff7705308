using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// All shape values below are ignored by XML and have private setters that nothing here assigns. A
/// subclass gives them values only by overriding the getter. If it doesn't, they read as 0, false,
/// 0f or Vector3.zero.
/// </summary>
public abstract class BaseStemGene : Gene
{
    // constructor
    protected BaseStemGene()
    {

    }

    // do the branches branch further out or inward?
    [XmlIgnore]
    public virtual int BranchAngle { get; private set; }
    // how much noisy variation needs to be applied?
    [XmlIgnore]
    public virtual int AngleRandom { get; private set; }
    // what is the depth of the branches?
    [XmlIgnore]
    public virtual int MaxDepth { get; private set; }
    // how much spacing between joints do we have?
    [XmlIgnore]
    public virtual int BranchSpacing { get; private set; }
    /// <summary>
    /// Like the other stem values, this reads 0 unless a subclass overrides it.
    /// </summary>
    [XmlIgnore]
    public virtual int BranchChange { get; private set; }
    // how much spacing between buds do we have?
    [XmlIgnore]
    public virtual int BudSpacing { get; private set; }
    // how much should the longer branches bunch up towards the end?
    [XmlIgnore]
    public virtual bool Stunted { get; private set; }
    // will the trunk have a series of branches out from it?
    [XmlIgnore]
    public virtual bool NoBranches { get; private set; }
    // how much will the branches get cut down when they grow?
    [XmlIgnore]
    public virtual float BranchStunting { get; private set; }

    // will the trunk be straight or curved?
    [XmlIgnore]
    public virtual bool Straight { get; private set; }
    // what is the base size of each of the chunks?
    [XmlIgnore]
    public virtual Vector3 BaseChunkSize { get; private set; }
    /// <summary>
    /// Like the other stem values, this reads 0 unless a subclass overrides it.
    /// </summary>
    [XmlIgnore]
    public virtual int Twist { get; private set; }
    // does the stem branch clockwise?
    [XmlIgnore]
    public virtual bool Clockwise { get; private set; }
    // does the stem branch counterclockwise?
    [XmlIgnore]
    public virtual bool Counterclockwise { get; private set; }
    // what is the rotation factor for the trunk?
    [XmlIgnore]
    public virtual float Trunk { get; private set; }
    // what is the rotation factor for the first branch?
    [XmlIgnore]
    public virtual float FirstBranch { get; private set; }
    // is the base of the stem gnarled?
    [XmlIgnore]
    public virtual bool CrookedBase { get; private set; }

    /// <summary>
    /// Stem subclasses that don't override this share one sorting key.
    /// </summary>
    public override System.Type SortingType
    {
        get
        {
            return typeof(BaseStemGene);
        }
    }
}

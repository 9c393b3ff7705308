using UnityEngine;
using System.Xml.Serialization;

public abstract class BaseStemGene : Gene
{
    // constructor
    protected BaseStemGene()
    {

    }

    // do the branches branch further out or inward?
    public virtual int BranchAngle { get; private set; }
    // how much noisy variation needs to be applied?
    public virtual int AngleRandom { get; private set; }
    // what is the depth of the branches?
    public virtual int MaxDepth { get; private set; }
    // how much spacing between joints do we have?
    public virtual int BranchSpacing { get; private set; }
    public virtual int BranchChange { get; private set; }
    // how much spacing between buds do we have?
    public virtual int BudSpacing { get; private set; }
    // how much should the longer branches bunch up towards the end?
    public virtual bool Stunted { get; private set; }
    // will the trunk have a series of branches out from it?
    public virtual bool NoBranches { get; private set; }
    // how much will the branches get cut down when they grow?
    public virtual float BranchStunting { get; private set; }

    // will the trunk be straight or curved?
    public virtual bool Straight { get; private set; }
    // what is the base size of each of the chunks?
    public virtual Vector3 BaseChunkSize { get; private set; }
    public virtual int Twist { get; private set; }
    // does the stem branch clockwise?
    public virtual bool Clockwise { get; private set; }
    // does the stem branch counterclockwise?
    public virtual bool Counterclockwise { get; private set; }
    // what is the rotation factor for the trunk?
    public virtual float Trunk { get; private set; }
    // what is the rotation factor for the first branch?
    public virtual float FirstBranch { get; private set; }
    // is the base of the stem gnarled?
    public virtual bool CrookedBase { get; private set; }

    public override System.Type SortingType
    {
        get
        {
            return typeof(BaseStemGene);
        }
    }
}

/*
 * Holds one gene as two allele values, each 1 or -1, kept in two int fields so they serialize as
 * XML attributes. Pair builds a new two-element array from those fields on every read and writes
 * both fields on set. An allele is built either from a dominance code or by drawing one value at
 * random from each parent's pair. IncompleteDominance averages the two values, and Dominance
 * reports the hybrid case as dominant.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class Allele
{
    [XmlAttribute("allele1")]
    public int allele1 = 1;
    [XmlAttribute("allele2")]
    public int allele2 = 1;

    // constructors
    Allele()
    {

    }

    /// <summary>
    /// Codes other than 1, 0 and -1 leave both fields at their default of 1, so the allele ends up
    /// dominant.
    /// </summary>
    public Allele(int dominance)
    {
        // 1 = dominant
        if (dominance == 1)
        {
            Pair = new int[2] { 1, 1 };
        }

        // 0 = hybrid
        else if (dominance == 0)
        {
            Pair = new int[2] { 1, -1 };
        }

        // -1 = recessive
        else if (dominance == -1)
        {
            Pair = new int[2] { -1, -1 };
        }
    }

    // random pulls from parent alleles to create a new allele gene
    public Allele(Allele parent1, Allele parent2)
    {
        // With int arguments the upper bound is excluded, so each parent gives up index 0 or 1
        // with equal chance.
        int val1 = parent1.Pair[Random.Range(0, 2)];
        int val2 = parent2.Pair[Random.Range(0, 2)];

        Pair = new int[] { val1, val2 };
    }

    // mutation -- change the dominance
    // 1 = dominant
    // 0 = hybrid
    // -1 = recessive
    public int DominanceAdjust
    {
        get
        {
            return IncompleteDominance;
        }

        // Values other than 1, 0 and -1 leave the current pair unchanged.
        set
        {
            // 1 = dominant
            if (value == 1)
            {
                Pair = new int[2] { 1, 1 };
            }

            // 0 = hybrid
            else if (value == 0)
            {
                Pair = new int[2] { 1, -1 };
            }

            // -1 = recessive
            else if (value == -1)
            {
                Pair = new int[2] { -1, -1 };
            }
        }
    }

    // xml-serializable values
    [HideInInspector]
    [XmlIgnore]
    public int[] Pair
    {
        get
        {
            // Each read returns a fresh copy, so writing into the returned array never changes the
            // allele.
            return new int[2] { allele1, allele2 };
        }

        private set
        {
            allele1 = value[0];
            allele2 = value[1];
        }
    }

    public int IncompleteDominance
    {
        get
        {
            // Integer division truncates toward zero, so (1,1) gives 1, (1,-1) gives 0/2 = 0, and
            // (-1,-1) gives -1.
            return (Pair[0] + Pair[1]) / 2;
        }      
    }

    public int Dominance
    {
        get
        {
            int dominance = (Pair[0] + Pair[1]) / 2;

            if(dominance == 0)
            {
                // A hybrid has one dominant value and shows as dominant, so only (-1,-1) reports
                // -1.
                dominance = 1;
            }

            return dominance;
        }
    }

    // for debugging purposes
    // show the allele pair and some of its stats
    public override string ToString()
    {
        return "Allele: (" + Pair[0] + ", " + Pair[1] + ")";
    }

    // static method to determine similiarity between 2 alleles
    public static float PercentDifference(Allele allele1, Allele allele2)
    {
        int dom1 = allele1.IncompleteDominance;
        int dom2 = allele2.IncompleteDominance;

        // Returns 1 for equal dominance and 0 for opposite dominance. For example, 1 vs -1 gives
        // |2/2 - 1| = 0, while 1 vs 0 gives |0.5 - 1| = 0.5.
        return Mathf.Abs(Mathf.Abs(dom1 - dom2) / 2f - 1);
    }
}

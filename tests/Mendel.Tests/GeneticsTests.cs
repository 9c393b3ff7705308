/*
 * Tests the genetics model: allele pairs and dominance, crossing of allele arrays and whole seeds
 * with and without mutation, seed and gene comparison and integrity checks, the seed vault, and
 * XML round trips of genes. Plant builds a starting plant under a Populator object and collects
 * the Gene of each IGeneCreator component into a Seed. Seeds 100 warm and 107 cool give the two
 * parents used throughout. Strays, Within and Near check that each value of a child lies within
 * what its parents could give.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class GeneticsTests : GameTest
{
    static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Gene[]));

    internal static Seed Plant(int seed, bool warm)
    {
        var plant = Scenes.StartingPlant(new GameObject("Populator").transform, Vector3.zero, seed, warm);
        return new Seed(plant.GetComponents<IGeneCreator>().Select(c => c.Gene).ToArray());
    }

    /// <summary>
    /// An HSVColor gives its three channels, an Allele its IncompleteDominance and any other value
    /// its float form, so true becomes 1.
    /// </summary>
    static float[] Parts(object o) => o is HSVColor h ? new[] { h.h, h.s, h.v }
        : new[] { o is Allele a ? a.IncompleteDominance : Convert.ToSingle(o) };

    internal static bool Within(object a, object b, object c)
    {
        float[] x = Parts(a), y = Parts(b);
        // Each channel of c must lie between the same channel of a and b, with 1e-5 of slack for
        // rounding.
        return Parts(c).Select((v, i) => Math.Min(x[i], y[i]) - 1e-5f <= v && v <= Math.Max(x[i], y[i]) + 1e-5f).All(t => t);
    }

    /// <summary>
    /// Reads the public fields of each gene's values by reflection. A child's allele must take
    /// allele1 from the first parent's pair and allele2 from the second's, and a colour must lie
    /// between the parents' colours after hue unwrapping. Any other value must equal one parent's.
    /// </summary>
    static int Strays(Seed p1, Seed p2, Seed baby)
    {
        var strays = 0;
        foreach (var type in p1.Genes.Keys)
        {
            GeneValues a = p1.Genes[type].GeneValues, b = p2.Genes[type].GeneValues, c = baby.Genes[type].GeneValues;
            foreach (var f in a.GetType().GetFields())
            {
                object x = f.GetValue(a), y = f.GetValue(b), z = f.GetValue(c);
                var ok = z is Allele al ? ((Allele)x).Pair.Contains(al.allele1) && ((Allele)y).Pair.Contains(al.allele2)
                    : z is HSVColor hz ? Within(x, Near((HSVColor)x, (HSVColor)y), Near((HSVColor)x, hz)) : z.Equals(x) || z.Equals(y);
                strays += ok ? 0 : 1;
            }
        }
        return strays;
    }

    /// <summary>The same colour with its hue moved by whole turns to within half a turn of the reference.</summary>
    static HSVColor Near(HSVColor reference, HSVColor color)
    {
        // 0.05 - 0.95 rounds to -1, so the hue becomes 1.05; Math.Round sends an exact half to the
        // even number.
        color.h -= (float)Math.Round(color.h - reference.h);
        return color;
    }

    static string Xml(Gene[] genes)
    {
        var writer = new StringWriter();
        Serializer.Serialize(writer, genes);
        return writer.ToString();
    }

    [Fact]
    public void AllelesInheritFromTheParentsPairs()
    {
        var hybrid = new Allele(0);
        Assert.Equal(new[] { 1, 1 }, new Allele(1).Pair);
        Assert.Equal(new[] { 1, -1 }, hybrid.Pair);
        Assert.Equal(new[] { -1, -1 }, new Allele(-1).Pair);
        Assert.Equal(1, hybrid.Dominance);
        Assert.Equal(0, hybrid.IncompleteDominance);
        Assert.Equal(-1, new Allele(-1).Dominance);
        Assert.Equal(new[] { 1, -1 }, new Allele(new Allele(1), new Allele(-1)).Pair);
        // Two hybrids can give four ordered pairs, and all four appear as distinct strings, so
        // ToString shows the order of the alleles.
        Assert.Equal(4, Enumerable.Range(0, 100).Select(_ => new Allele(hybrid, hybrid).ToString()).Distinct().Count());
        // The values act as a share of matching alleles: {1,-1} against {1,1} matches one of two,
        // hybrid against hybrid matches both, and {1,1} against {-1,-1} matches none.
        Assert.Equal(0.5f, Allele.PercentDifference(hybrid, new Allele(1)));
        Assert.Equal(1, Allele.PercentDifference(hybrid, new Allele(0)));
        Assert.Equal(0, Allele.PercentDifference(new Allele(1), new Allele(-1)));
    }

    [Fact]
    public void AlleleArrayTakesTheLongerTailAsIs()
    {
        var small = new AlleleArray(2);
        var large = new AlleleArray(4);
        large.Get(2).DominanceAdjust = 1;
        large.Get(3).DominanceAdjust = 0;
        foreach (var baby in new[] { new AlleleArray(small, large), new AlleleArray(large, small) })
        {
            // Either order gives the two shared places followed by the larger array's last two
            // values unchanged.
            Assert.Equal(new[] { -1, -1, 1, 0 }, baby.Collection.Select(a => a.IncompleteDominance));
            Assert.Equal(2, baby.Dominance);
            Assert.Null(baby.Get(4));
            Assert.Null(baby.Get(-1));
        }
    }

    [Fact]
    public void CrossedSeedsTakeTheParentsValuesAndMutate()
    {
        Seed warm = Plant(100, true), cool = Plant(107, false);
        for (var i = 0; i < 10; i++)
        {
            Assert.Equal(0, Strays(warm, cool, new Seed(warm, cool, false)));
        }
        var mutants = Enumerable.Range(0, 10).Select(_ => new Seed(warm, cool, true)).ToArray();
        Assert.True(mutants.Sum(m => Strays(warm, cool, m)) > 0);
        Assert.All(mutants, m => Assert.True(Seed.VerifyIntegrity(m)));

        // Hues 0.95 and 0.05 are 0.1 apart across the wrap at 1, so a child within 0.05 of hue 0
        // shows the mix goes the short way instead of averaging to 0.5.
        StemColorGeneValues reddish = new StemColorGeneValues { BaseColor = new HSVColor(0.95f, .5f, .5f) },
            orange = new StemColorGeneValues { BaseColor = new HSVColor(0.05f, .5f, .5f) };
        for (var i = 0; i < 10; i++)
        {
            var baby = new StemColorGeneValues();
            GeneValues.Mix(reddish, orange, ref baby, false);
            Assert.True(baby.BaseColor.Difference(new HSVColor(0, .5f, .5f)).h <= 0.05f + 1e-5f, baby.BaseColor.ToString());
        }
    }

    [Fact]
    public void SeedsAndGenesCompareAndVerify()
    {
        Seed warm = Plant(100, true), cool = Plant(107, false);
        Assert.Equal(1f, Seed.CompareSeeds(warm, warm), 4);
        Assert.True(Seed.CompareSeeds(warm, cool) < 1);
        Assert.True(Seed.VerifyIntegrity(warm));
        Assert.False(Seed.VerifyIntegrity(new Seed(warm.Genes.Values.Skip(1).ToArray())));
        var stem = new StemGeneValues();
        Assert.True(Gene.VerifyIntegrity(new HybridStemGene(stem)));
        var compare = Gene.WeightedCompare(new HybridStemGene(stem), new HybridStemGene(new StemGeneValues { MaxDepth = 16 }));
        // MaxDepth is the only field set, and it costs half a point of the total weight of 18.
        Assert.Equal(18, compare.Weight);
        Assert.Equal(17.5f, compare.Similarity, 4);
        stem.Stunted = null;
        Assert.False(Gene.VerifyIntegrity(new HybridStemGene(stem)));
        Assert.False(Gene.VerifyIntegrity(new HybridStemGene((StemGeneValues)null)));

        var color = new StemColorHybridGene(new StemColorGeneValues { BaseColor = new HSVColor(0.98f, 0.5f, 0.5f) });
        Func<float, float, float, bool> near = (h, s, v) => color.CompareWith(
            new StemColorHybridGene(new StemColorGeneValues { BaseColor = new HSVColor(0.98f + h, 0.5f + s, 0.5f + v) }));
        // A hue shift of 0.04 with saturation and value off by 0.09 still matches, while 0.06 of
        // hue or 0.11 of saturation or value does not.
        Assert.True(near(0.04f, 0.09f, -0.09f));
        Assert.False(near(0.06f, 0, 0));
        Assert.False(near(0, 0.11f, 0));
        Assert.False(near(0, 0, -0.11f));
    }

    [Fact]
    public void SeedVaultKeepsSeedsInOrder()
    {
        var vault = new SeedVault();
        Seed warm = Plant(100, true), cool = Plant(107, false);
        Assert.Equal(0, vault.Add(warm));
        Assert.Equal(1, vault.Add(cool));
        Assert.Equal(cool.Genes.Values, vault.Get(1).Genes.Values);
        Assert.Equal(new[] { warm.Genes.Values, cool.Genes.Values }, vault.AllSeeds().Select(s => s.Genes.Values));
        vault.Clear();
        Assert.Empty(vault.AllSeeds());
    }

    [Fact]
    public void GenesRoundTripThroughXml()
    {
        var seed = Plant(107, false);
        ((StemGeneValues)seed.Genes[typeof(BaseStemGene)].GeneValues).Stunted = new Allele(0);
        var genes = seed.Genes.Values.Cast<Gene>().ToArray();
        var xml = Xml(genes);
        var back = (Gene[])Serializer.Deserialize(new StringReader(xml));
        Assert.Equal(genes.Select(g => g.GetType()), back.Select(g => g.GetType()));
        Assert.Equal(xml, Xml(back));
        Assert.Contains("allele2=\"-1\"", xml);
        Assert.Equal(1f, Seed.CompareSeeds(seed, new Seed(back)), 4);
    }
}

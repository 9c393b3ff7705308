/*
 * Checks that each seeded gene creator draws values between its lower and upper bounds, that one
 * seed always gives the same gene, and that different seeds do not all give the same gene.
 */
using System.Linq;
using Xunit;

public class SeededGeneTests
{
    [Fact]
    public void CreatorsGiveRepeatableGenesBetweenTheirBounds()
    {
        Check(new SeededStemValuesCreator());
        Check(new SeededPetalValuesCreator());
        Check(new SeededStemColorValuesCreator());
        Check(new SeededFlowerColorValuesCreator());
    }

    static void Check<T>(SeededValuesCreator<T> creator) where T : GeneValues
    {
        var fields = typeof(T).GetFields();
        foreach (var f in fields)
        {
            var low = f.GetValue(creator.LowerValues);
            // Each upper bound is built from the lower one by field type. An int of 3 becomes 8, a
            // float gains 1, an Allele becomes Allele(1), and anything else is cast to HSVColor
            // and moved a tenth of the way toward (2,2,2).
            f.SetValue(creator.UpperValues, low is int i ? i + 5 : low is float x ? x + 1 : low is Allele ? new Allele(1)
                : HSVColor.Lerp((HSVColor)low, new HSVColor(2, 2, 2), 0.1f));
        }
        // Joins every field of a seed's gene into one string, so that whole genes can be compared
        // and counted as distinct.
        string Values(int seed) => string.Join("|", fields.Select(f => f.GetValue(((IGene)creator.GetGeneForSeed(new SeededRandom(seed))).GeneValues)));
        foreach (var seed in Enumerable.Range(0, 30))
        {
            var values = Assert.IsType<T>(((IGene)creator.GetGeneForSeed(new SeededRandom(seed))).GeneValues);
            Assert.All(fields, f => Assert.True(GeneticsTests.Within(f.GetValue(creator.LowerValues), f.GetValue(creator.UpperValues), f.GetValue(values)), f.Name));
        }
        Assert.Equal(Values(3), Values(3));
        Assert.True(Enumerable.Range(0, 30).Select(Values).Distinct().Count() > 1);
    }
}

/*
 * Checks how LSystem expands its symbols and normalizes its rules, the shape of randomly generated
 * rules, and how recessive rules are mixed into dominant ones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LSystemTests : GameTest
{
    /// <summary>
    /// Walks the rule while keeping a bracket depth, and fails if the depth drops below zero or
    /// does not end at zero; for example "F[+F]]" reaches -1.
    /// </summary>
    static void AssertBalanced(string rule)
    {
        var depth = 0;
        foreach (var c in rule)
        {
            depth += c == '[' ? 1 : c == ']' ? -1 : 0;
            Assert.True(depth >= 0, rule);
        }
        Assert.Equal(0, depth);
    }

    [Fact]
    public void ExpandsEverySymbolAtOnce()
    {
        var system = new LSystem("A", new[] { "A: AB", "B : A" });
        // A→AB and B→A rewrite every symbol in one pass, so AB becomes ABA and ABA becomes ABAAB;
        // "B : A" comes back normalized as "B: A".
        Assert.Equal(new[] { "AB", "ABA", "ABAAB", "ABAABABA", "ABAABABAABAAB" }, system.ExpandedSystems);
        Assert.Equal(new[] { "A: AB", "B: A" }, system.Procedures);
        Assert.Empty(new LSystem("", system.ProceduresDict).ExpandedSystems);
    }

    [Fact]
    public void RandomProcedureIsOneBalancedRule()
    {
        for (var i = 0; i < 20; i++)
        {
            Random.InitState(i);
            // Seeding Unity's random number generator with i makes each of the 20 generated rules
            // repeatable.
            var rule = Assert.Single(new LSystem("F", new Vector2(6, 9), new Vector2(3, 6)).ProceduresDict);
            Assert.Equal("F", rule.Key);
            AssertBalanced(rule.Value);
            Assert.All(rule.Value, c => Assert.Contains(c, "F[]+-/\\&^"));
            Assert.InRange(rule.Value.Count(c => c == 'F'), 3, 6);
        }
    }

    [Fact]
    public void RecessiveProceduresMixIntoDominantOnes()
    {
        var mixed = Enumerable.Range(0, 30).Select(_ => new LSystem("F", new[] { "F: FF[+F][-F]", "A: B" }, new[] { "F: F[&F-F]", "X: Y" }).ProceduresDict).ToList();
        // Each allowed result swaps one piece of the dominant rule, either its leading FF or the
        // inside of one bracket, for one piece of the recessive rule, F or &F-F; for example, +F
        // replaced by &F-F gives FF[&F-F][-F].
        var swaps = new[] { "F[+F][-F]", "&F-F[+F][-F]", "FF[F][-F]", "FF[&F-F][-F]", "FF[+F][F]", "FF[+F][&F-F]" };
        // The recessive-only key X is dropped, while A keeps its dominant value B.
        Assert.All(mixed, d => Assert.Equal(new[] { "F", "A" }, d.Keys));
        Assert.All(mixed, d => Assert.Equal("B", d["A"]));
        Assert.All(mixed, d => Assert.Contains(d["F"], swaps));
        Assert.Contains(mixed, d => d["F"].Contains('&'));
    }
}

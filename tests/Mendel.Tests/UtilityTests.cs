/*
 * Tests several helpers: the FPS readout and its Tab reset, quote picking from a private list, the
 * list extension methods, and the transform and GameObject hierarchy helpers.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class UtilityTests : GameTest
{
    [Fact]
    public void FPSDisplayShowsFrameRatesAndTabResetsThem()
    {
        var go = new GameObject("FPS");
        go.SetActive(false);
        var text = go.AddComponent<TMP_Text>();
        go.AddComponent<FPSDisplay>().Interval = .25f;
        go.SetActive(true);
        for (int i = 0; i < 3; i++) Engine.Step(.1f);
        Assert.Equal("Average: 10 Current: 10 Min: 10", text.text);
        Engine.Step(.05f);
        // The expected text matches a mean of per-frame rates: (10+10+10+20)/4 = 12.5. Frames over
        // elapsed time would give about 11.4.
        Assert.Equal("Average: 12.5 Current: 10 Min: 10", text.text);
        Engine.Hold(KeyCode.Tab);
        Engine.Step(.05f);
        // (10+10+10+20+20)/5 = 14, so holding Tab alone does not clear the figures.
        Assert.Equal("Average: 14 Current: 10 Min: 10", text.text);
        Engine.Release(KeyCode.Tab);
        Engine.Step(.05f);
        Engine.Step(.05f);
        // After release only the new 20 fps frames count, so the reset takes effect once Tab is
        // let go, and Current reads 0.
        Assert.Equal("Average: 20 Current: 0 Min: 20", text.text);
    }

    [Fact]
    public void GetQuoteGivesAQuoteWithItsAuthor()
    {
        var quotes = ScriptableObject.CreateInstance<Quotes>();
        var all = new List<Quotes.Quote> { new Quotes.Quote { quote = "Q1", author = "A1" }, new Quotes.Quote { quote = "Q2", author = "A2" } };
        // All is non-public, so the two-entry list is injected by reflection.
        typeof(Quotes).GetField("All", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(quotes, all);
        var seen = new HashSet<string>();
        for (int i = 0; i < 20; i++)
        {
            quotes.GetQuote(out var quote, out var author);
            // Each author mirrors its quote ("Q1" gives "A1"), so this proves both come from the
            // same entry. The twenty draws are expected to reach both entries.
            Assert.Equal("A" + quote.Substring(1), author);
            seen.Add(quote);
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void ListExtensionsActFilterMapAndCombine()
    {
        var list = new List<int> { 1, 2, 3, 4 };
        int sum = 0;
        list.Act(i => sum += i);
        Assert.Equal(10, sum);
        Assert.Equal(new[] { 2, 4 }, list.Filter(i => i % 2 == 0));
        Assert.Equal(new[] { 10, 20, 30, 40 }, list.Map(i => i * 10));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list.Combine(new[] { 5 }));
        // The source list is unchanged after the calls.
        Assert.Equal(new[] { 1, 2, 3, 4 }, list);
    }

    [Fact]
    public void HierarchyExtensionsWalkAllChildren()
    {
        var root = new GameObject("Root");
        GameObject Child(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }
        var a = Child("A", root);
        var b = Child("B", a);
        var c = Child("C", root);
        var rb = b.AddComponent<MeshRenderer>();
        var rc = c.AddComponent<MeshRenderer>();
        // Children come back depth first (A, then A's child B, then C), and the root itself is
        // left out.
        Assert.Equal(new[] { a.transform, b.transform, c.transform }, root.transform.GetAllChildren());
        // The filter drops A but still returns B beneath it, so the predicate picks results and
        // does not prune branches.
        Assert.Equal(new[] { b.transform, c.transform }, root.transform.GetAllChildrenWhere(t => t.name != "A"));
        root.SetLayers(5);
        Assert.All(new[] { root, a, b, c }, go => Assert.Equal(5, go.layer));
        var acted = new List<MeshRenderer>();
        root.ActOnChildren<MeshRenderer>(acted.Add);
        // Only B and C carry renderers, so the callback sees exactly those two, in walk order.
        Assert.Equal(new[] { rb, rc }, acted);
        Assert.True(b.HasComponent<MeshRenderer>());
        Assert.False(a.HasComponent<MeshRenderer>());
        Assert.Equal(new[] { rb }, ComponentFilters.GetComponentsInList<MeshRenderer>(new List<GameObject> { a, b }));
    }
}

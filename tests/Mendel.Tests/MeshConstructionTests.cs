/*
 * Checks the petal flower and stem mesh builders together with the clone, copy, height and origin
 * helpers, using seeds from GeneticsTests.Plant. The plant's origin is carried in the UV channels:
 * uv holds x and y, and uv2 holds z plus a second value that the height update writes. Arrays
 * gathers the per-vertex and index channels so that two meshes can be compared in one assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MeshConstructionTests : GameTest
{
    /// <summary>
    /// The order is fixed so that the returned arrays line up element by element.
    /// </summary>
    static object[] Arrays(Mesh m) => new object[] { m.vertices, m.triangles, m.normals, m.tangents, m.colors, m.uv, m.uv2, m.uv3 };

    [Fact]
    public void PetalFlowerMeshHasSevenVerticesPerPetal()
    {
        foreach (var warm in new[] { true, false })
        {
            // Warm and cold seeds are both built, and the tip and base colour checks run only for
            // the cold one.
            var seed = GeneticsTests.Plant(100, warm);
            var count = ((PetalFlowerGene)seed.Genes[typeof(BaseFlowerGene)]).Count;
            var colors = (BaseFlowerColorGene)seed.Genes[typeof(BaseFlowerColorGene)];
            var mesh = MeshConstruction.BuildPetalFlowerMesh(seed, new Vector3(1, 2, 3), 5);
            var tris = mesh.triangles;
            // Each petal has 7 vertices and 36 triangle indices; every index in block i/36 must
            // point into that petal's own vertices, so an index in block 1 must lie between 7 and
            // 13.
            Assert.Equal(7 * count, mesh.vertexCount);
            Assert.Equal(36 * count, tris.Length);
            Assert.All(Enumerable.Range(0, tris.Length), i => Assert.Equal(i / 36, tris[i] / 7));
            Assert.Equal(mesh.vertexCount, mesh.colors.Length);
            Assert.All(mesh.colors, c => Assert.Equal(1, c.a));
            // The origin (1,2,3) is split as uv=(1,2) and uv2=(3,0), with the second uv2 value
            // starting at 0.
            Assert.All(mesh.uv, uv => Assert.Equal(new Vector2(1, 2), uv));
            Assert.All(mesh.uv2, uv => Assert.Equal(new Vector2(3, 0), uv));
            // The last vertex's uv3 is (count-1, count), that is, the last petal's index and the
            // total petal count.
            Assert.Equal(new Vector2(count - 1, count), mesh.uv3.Last());
            if (!warm)
            {
                // In the cold case, the first vertex takes the tip colour and the last vertex
                // takes the base colour.
                Assert.True(mesh.colors[0] == colors.TipHSVColor.RGBColor);
                Assert.True(mesh.colors.Last() == colors.BaseHSVColor.RGBColor);
            }
        }
    }

    [Fact]
    public void StemMeshSpawnsFlowers()
    {
        var seed = GeneticsTests.Plant(107, false);
        var origin = new Vector3(4, 0, 2);
        // 9 is the procedural seed; the reported height must equal the stem gene's MaxDepth.
        var mesh = MeshConstruction.BuildStemMesh(seed, origin, 9, out var spawns, out var height);
        Assert.Equal(((BaseStemGene)seed.Genes[typeof(BaseStemGene)]).MaxDepth, height);
        Assert.NotEmpty(spawns);
        Assert.True(mesh.vertexCount > 0);
        Assert.Equal(mesh.vertexCount, mesh.colors.Length);
        Assert.All(mesh.uv, uv => Assert.Equal(new Vector2(4, 0), uv));
        Assert.Equal(mesh.vertexCount, mesh.uv.Length);
        Assert.All(mesh.triangles, t => Assert.InRange(t, 0, mesh.vertexCount - 1));
        // Building again with the same seed, origin and number must give identical vertices.
        Assert.Equal(mesh.vertices, MeshConstruction.BuildStemMesh(seed, origin, 9, out spawns, out height).vertices);
    }

    [Fact]
    public void ClonesMoveAndCopyIndependently()
    {
        var mesh = MeshConstruction.BuildPetalFlowerMesh(GeneticsTests.Plant(100, true), new Vector3(1, 2, 3));
        var clone = MeshConstruction.CloneMesh(mesh);
        Assert.Equal(Arrays(mesh), Arrays(clone));
        // The height update writes 0.5 into uv2.y, and the origin change rewrites uv and uv2.x;
        // the source mesh keeps (1,2) and (3,0), so the clone does not share its arrays.
        MeshConstruction.UpdateFlowerMeshForHeight(clone, 0.5f);
        MeshConstruction.ChangeMeshOrigin(clone, new Vector3(5, 6, 7));
        Assert.All(clone.uv, uv => Assert.Equal(new Vector2(5, 6), uv));
        Assert.All(clone.uv2, uv => Assert.Equal(new Vector2(7, 0.5f), uv));
        Assert.All(mesh.uv, uv => Assert.Equal(new Vector2(1, 2), uv));
        Assert.All(mesh.uv2, uv => Assert.Equal(new Vector2(3, 0), uv));
        var copy = new Mesh();
        MeshConstruction.CopyValuesIntoMesh(clone, copy);
        Assert.Equal(Arrays(clone), Arrays(copy));
    }
}

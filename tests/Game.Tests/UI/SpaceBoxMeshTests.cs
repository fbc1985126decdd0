/*
 * Builds two background cube builders with their own materials and one bounds-only builder, then
 * merges them with MeshBuilderBase.aplly into a single mesh and renderer. The test checks that
 * each builder becomes its own submesh in argument order. It also checks that each builder's
 * indices are shifted past the vertices of the builders before it, and that the renderer's
 * materials line up with the submeshes.
 */
using System.Linq;
using Common.Fx.SpaceBox;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Common.Fx.SpaceBox: the background cube builder merged with others into one mesh by MeshBuilderBase.aplly.
    [Collection("Engine")]
    public class SpaceBoxMeshTests
    {
        public SpaceBoxMeshTests() { EngineLoop.Reset(); }

        [Fact]
        public void BuildersBecomeSubMeshesWithShiftedIndicesAndTheirMaterials()
        {
            var matA = new Material(Shader.Find("A"));
            var matB = new Material(Shader.Find("B"));
            var a = new MeshBuilderBG();
            a.rebuild(2, 6, matA);
            var b = new MeshBuilderBG();
            b.rebuild(1, 6, matB);
            var ex = new MeshBuilderExBounds();
            ex.rebuild();

            var renderer = new GameObject("bg").AddComponent<MeshRenderer>();
            var mesh = new Mesh();
            MeshBuilderBase.aplly(mesh, renderer, a, b, ex);

            // The expected counts take 6 faces of (n + 1) squared vertices for the first rebuild
            // argument n: 2 gives 6 * 9 = 54 and 1 gives 6 * 4 = 24.
            int na = 6 * 3 * 3, nb = 6 * 2 * 2;
            // The 2 extra vertices come from the bounds builder, which adds no triangles but
            // stretches the bounds.
            Assert.Equal(na + nb + 2, mesh.vertexCount);
            Assert.Equal(3, mesh.subMeshCount);
            // 6 faces of 2 × 2 quads at 6 indices a quad gives 144 indices for the first builder.
            Assert.Equal(6 * 2 * 2 * 6, mesh.GetTriangles(0).Length);
            Assert.All(mesh.GetTriangles(0), i => Assert.InRange(i, 0, na - 1));
            // The second builder's indices start at 54, just past the first builder's vertices.
            Assert.All(mesh.GetTriangles(1), i => Assert.InRange(i, na, na + nb - 1));
            Assert.Empty(mesh.GetTriangles(2));
            Assert.True(mesh.bounds.Contains(Vector3.one * 99999f));
            // The bounds-only submesh gets a null material slot, so the material array stays the
            // same length as the submesh count.
            Assert.Equal(new[] { matA, matB, null }, renderer.sharedMaterials);
        }
    }
}

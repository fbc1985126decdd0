using System.Linq;
using Common.Fx.Asteroid;
using Common.Fx.SpaceBox;
using PMath;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Common.Fx.Asteroid: each rock is one icosphere whose vertices all sit at the rock centre, the sphere
    // direction in the normals; the rocks' triangles are shifted by the vertices before them.
    [Collection("Engine")]
    public class AsteroidMeshTests
    {
        public AsteroidMeshTests() { EngineLoop.Reset(); }

        [Fact]
        public void RocksShareOneSubdividedSphereWithShiftedIndices()
        {
            var rocks = new[] {
                new MeshBuilderRock.OneRockInfo { pos = new Vector3(1, 2, 3), rMin = 1, rMax = 1, rotAxis = Vector3.up },
                new MeshBuilderRock.OneRockInfo { pos = new Vector3(-5, 0, 0), rMin = 2, rMax = 2, rotAxis = Vector3.up, colIdx = 1 },
            };
            var rock = new MeshBuilderRock();
            rock.rebuild(new Xorshift(7), 2, rocks, new Material(Shader.Find("R")), 2);
            var mesh = new Mesh();
            MeshBuilderBase.aplly(mesh, new GameObject("a").AddComponent<MeshRenderer>(), rock);

            // div 2: the icosahedron split once, 42 vertices and 80 triangles a rock.
            Assert.Equal(84, mesh.vertexCount);
            var tri = mesh.GetTriangles(0);
            Assert.Equal(2 * 80 * 3, tri.Length);
            Assert.All(tri.Take(240), i => Assert.InRange(i, 0, 41));
            Assert.All(tri.Skip(240), i => Assert.InRange(i, 42, 83));
            Assert.All(mesh.vertices.Take(42), v => Assert.Equal(new Vector3(1, 2, 3), v));
            Assert.All(mesh.normals, n => Assert.InRange(n.magnitude, 0.999f, 1.001f));
        }
    }
}

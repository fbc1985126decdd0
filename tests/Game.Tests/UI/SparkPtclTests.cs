using System.Linq;
using UnityEngine;
using Xunit;
using SparkRoot = Common.Fx.SparkPtcl.Root;

namespace Game.Tests.UI
{
    // Common.Fx.SparkPtcl: a shot shows the pack that holds its slot, puts the spark's start into the
    // mesh at the next LateUpdate, and hides the pack when the lifespan has run out.
    [Collection("Engine")]
    public class SparkPtclTests
    {
        public SparkPtclTests() { EngineLoop.Reset(); }

        [Fact]
        public void ShotShowsItsPackUntilTheLifespanEnds()
        {
            var root = new GameObject("spark").AddComponent<SparkRoot>();
            EngineLoop.Frame();
            var packs = Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i)).ToArray();
            Assert.Equal(5, packs.Length);
            Assert.All(packs, p => Assert.False(p.gameObject.activeSelf));

            root.shot(new Vector3(3, 4, 5), Vector3.up, 0.1f, 0.5f, 2, -1f, 0.2f);
            EngineLoop.Frame();
            Assert.True(packs[0].gameObject.activeSelf);
            Assert.False(packs[1].gameObject.activeSelf);
            var mesh = packs[0].GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(new Vector2(3, 4), mesh.uv[4]);
            Assert.Equal(new Vector2(3, 4), mesh.uv[7]);

            Assert.True(EngineLoop.RunUntil(() => !packs[0].gameObject.activeSelf, 30));
        }
    }
}

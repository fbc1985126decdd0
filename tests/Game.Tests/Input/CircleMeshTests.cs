using System.Collections.Generic;
using Common.UI.Unit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Input
{
    // Common.UI.Unit.Circle builds its ring mesh at the end of a frame, as the canvas update does.
    [Collection("Engine")]
    public class CircleMeshTests
    {
        public CircleMeshTests() { EngineLoop.Reset(); }

        // Takes the triangles the graphic built, after OnPopulateMesh (a mesh effect runs right after it).
        sealed class MeshCapture : BaseMeshEffect
        {
            public readonly List<UIVertex> Stream = new List<UIVertex>();
            public override void ModifyMesh(VertexHelper vh) { vh.GetUIVertexStream(Stream); }
        }

        static List<UIVertex> Build(float aglMin, float aglMax)
        {
            var go = new GameObject("ring");
            var circle = go.AddComponent<Circle>();
            circle.rectTransform.sizeDelta = new Vector2(200f, 100f);
            circle.RMin = 0.4f;
            circle.RMax = 0.6f;
            circle.AglMin = aglMin;
            circle.AglMax = aglMax;
            var capture = go.AddComponent<MeshCapture>();
            EngineLoop.Frame();
            return capture.Stream;
        }

        [Fact]
        public void RingLiesBetweenItsRadiiAndCoversOnlyItsArc()
        {
            var full = Build(0f, 1f);
            var quarter = Build(0f, 0.25f);
            Assert.NotEmpty(quarter);
            Assert.True(full.Count > 2 * quarter.Count);
            Assert.Equal(0, full.Count % 3);

            var seenQuadrants = new HashSet<int>();
            foreach (var v in full)
            {
                // An ellipse of half-axes 100 x 50: the radii scale to rMin..rMax of each axis.
                var p = new Vector2(v.position.x / 100f, v.position.y / 50f);
                Assert.InRange(p.magnitude, 0.4f - 1e-4f, 0.6f + 1e-4f);
                seenQuadrants.Add((p.x >= 0 ? 0 : 1) + (p.y >= 0 ? 0 : 2));
            }
            Assert.Equal(4, seenQuadrants.Count);

            foreach (var v in quarter)
            {
                // The caps reach edgeUVSpace.x (0.005 of a turn) beyond the arc.
                float turn = Mathf.Atan2(v.position.y / 50f, v.position.x / 100f) / (2f * Mathf.PI);
                Assert.InRange(turn, -0.0051f, 0.2551f);
            }
        }
    }
}

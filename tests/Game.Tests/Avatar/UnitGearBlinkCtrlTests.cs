/*
 * Tests that the gear blink turns a part's material colour to the blink colour and back over
 * frames, and that it restores the original colour both when it completes and when its
 * subscription is disposed early. A further test merges two skinned parts, one with no texture,
 * into a single mesh and checks the result.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Avatar
{
    // The gear blink the cut demos play on a unit's body, arm and leg parts.
    [Collection("EngineLoop")]
    public class UnitGearBlinkCtrlTests
    {
        public UnitGearBlinkCtrlTests() { EngineLoop.Reset(); }

        /// <summary>
        /// The material starts white, the colour the blink must restore.
        /// </summary>
        static Material Part(out Renderer renderer)
        {
            var material = new Material((Shader)null);
            material.SetColor("_Color", Color.white);
            renderer = new GameObject("arm").AddComponent<MeshRenderer>();
            renderer.materials = new[] { material };
            return material;
        }

        [Fact]
        public void BlinksForItsTimeThenRestoresTheColourAndCompletes()
        {
            Renderer renderer;
            var material = Part(out renderer);
            var blink = new UnitGearBlinkCtrl(new List<Renderer> { renderer });

            bool done = false;
            var seen = new HashSet<Color>();
            blink.play(Color.red, 0.5f).Subscribe(_ => { }, () => done = true);
            // The predicate records the colour seen on every frame, so the set shows which colours
            // were shown; up to 100 frames are allowed for the 0.5 s blink.
            Assert.True(EngineLoop.RunUntil(() => { seen.Add(material.GetColor("_Color")); return done; }, 100));

            Assert.Contains(Color.red, seen);
            Assert.Contains(Color.white, seen);
            Assert.Equal(Color.white, material.GetColor("_Color"));
        }

        [Fact]
        public void DisposingStopsTheBlinkAndRestoresTheColour()
        {
            Renderer renderer;
            var material = Part(out renderer);
            var blink = new UnitGearBlinkCtrl(new List<Renderer> { renderer });

            // Ten seconds is far longer than the two frames run, so the blink is still going when
            // it is disposed.
            var playing = blink.play(Color.red, 10f).Subscribe();
            EngineLoop.Frame();
            EngineLoop.Frame();
            playing.Dispose();
            Assert.Equal(Color.white, material.GetColor("_Color"));
        }

        // Core.Mesh.SkinMeshUtility.mergeSkinnedMeshesCombine: a dress part whose material has no texture (a plain
        // coloured part) is combined with a textured one into a single skin over the skeleton.
        [Fact]
        public void PartsCombineWhenOneMaterialHasNoTexture()
        {
            var skeleton = new GameObject("skeleton");
            var hip = new GameObject("hip").transform;
            hip.SetParent(skeleton.transform, false);
            // Each part is one triangle of three vertices, all weighted fully to bone 0, the hip,
            // with an identity bind pose.
            Core.Mesh.RelocatedSkinMeshObj Part(string name, Texture texture)
            {
                var go = new GameObject(name);
                var skin = go.AddComponent<SkinnedMeshRenderer>();
                var mesh = new Mesh { vertices = new Vector3[3], uv = new[] { Vector2.zero, Vector2.right, Vector2.up } };
                mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
                mesh.boneWeights = new[] { new BoneWeight { weight0 = 1f }, new BoneWeight { weight0 = 1f }, new BoneWeight { weight0 = 1f } };
                mesh.bindposes = new[] { Matrix4x4.identity };
                skin.sharedMesh = mesh;
                skin.bones = new[] { hip };
                skin.materials = new[] { new Material((Shader)null) { mainTexture = texture } };
                return go.AddComponent<Core.Mesh.RelocatedSkinMeshObj>().reCollectBones();
            }
            // Only the body has a texture; the belt's material has none.
            var parts = new[] { Part("body", new Texture2D(8, 8)), Part("belt", null) };

            var combined = Core.Mesh.SkinMeshUtility.mergeSkinnedMeshesCombine(parts, skeleton, false);

            // 3 + 3 vertices, and the belt's triangle is offset by 3, so both triangles sit in
            // submesh 0.
            Assert.Equal(6, combined.sharedMesh.vertices.Length);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.sharedMesh.GetTriangles(0));
        }
    }
}

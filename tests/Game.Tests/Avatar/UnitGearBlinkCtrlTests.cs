/*
 * Checks that UnitGearBlinkCtrl.play drives the "_Color" of each given renderer's material between
 * the blink colour and its own colour, and always leaves the material's own colour in place, both
 * when the blink runs out and when the subscription is disposed early. Each test builds one part
 * with Part and advances the shared EngineLoop frame by frame, sampling the colour as it goes.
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
        /// <summary>
        /// The collection runs its tests one after another on the shared loop, so each test starts
        /// from a reset loop and no frames or subscriptions carry over from the test before.
        /// </summary>
        public UnitGearBlinkCtrlTests() { EngineLoop.Reset(); }

        static Material Part(out Renderer renderer)
        {
            // The base colour is white so that the restore checks can tell it apart from the red
            // blink.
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
            // RunUntil samples the colour once per frame and returns true only if play completed
            // within the 100 given to it, so a blink that never ends fails here.
            Assert.True(EngineLoop.RunUntil(() => { seen.Add(material.GetColor("_Color")); return done; }, 100));

            // Seeing both red and white shows that the colour actually changed during the blink,
            // and the last check shows that it ended on white.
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

            // Ten seconds is far longer than the two frames run below, so the blink is still going
            // when it is disposed.
            var playing = blink.play(Color.red, 10f).Subscribe();
            EngineLoop.Frame();
            EngineLoop.Frame();
            // Disposing must put the colour back immediately, with no further frame run before the
            // assert.
            playing.Dispose();
            Assert.Equal(Color.white, material.GetColor("_Color"));
        }
    }
}

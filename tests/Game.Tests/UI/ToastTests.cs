/*
 * Builds a toast Root by hand, filling its private prefab fields by reflection before the object
 * is activated. It reads the Body array that Root creates, one body per Mode: index 0 for Normal,
 * 1 for Important and 2 for Gorgeous. Queued toasts appear on the next frame and wait until the
 * shown body's Animator reaches Hidden. An unqueued toast replaces the shown one immediately.
 */
using System.Reflection;
using Common;
using Common.Toast;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Common.Toast.Root: queued toasts are shown one at a time, each after the last one's animation reaches Hidden.
    [Collection("Engine")]
    public class ToastTests
    {
        public ToastTests() { EngineLoop.Reset(); }

        /// <summary>
        /// GetField returns null for a wrong name, so a mistyped field fails here with a
        /// NullReferenceException.
        /// </summary>
        static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        static Body MakeBodyPrefab()
        {
            var go = new GameObject("toast", typeof(RectTransform));
            var body = go.AddComponent<Body>();
            SetField(body, "label_", go.AddComponent<global::UI.UITextEx>());
            SetField(body, "mainAnim_", go.AddComponent<Animator>());
            return body;
        }

        static Body[] MakeRoot()
        {
            var go = new GameObject("toastRoot", typeof(RectTransform));
            // The object stays inactive while its fields are set, so Root's activation-time setup
            // sees the filled prefabs once SetActive(true) runs.
            go.SetActive(false);
            var root = go.AddComponent<Root>();
            SetField(root, "nmlPrefab_", MakeBodyPrefab());
            SetField(root, "impPrefab_", MakeBodyPrefab());
            SetField(root, "ggsPrefab_", MakeBodyPrefab());
            go.SetActive(true);
            // bodies_ is read after activation, because Root builds it from the three prefabs.
            return (Body[])typeof(Root).GetField("bodies_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(root);
        }

        static string Text(Body b)
        {
            return ((global::UI.UITextEx)typeof(Body).GetField("label_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b)).text;
        }

        static void FinishAnim(Body b)
        {
            // Jumping the Animator straight to Hidden stands for the end of the toast animation
            // that the queue waits on.
            b.GetComponent<Animator>().Play(AnimNHash.Hidden);
        }

        [Fact]
        public void QueuedToastsAreShownInTurn()
        {
            var bodies = MakeRoot();
            // The third argument true queues the toast; the unqueued calls below take effect
            // without stepping a frame.
            Root.show(Mode.Normal, "first", true);
            Root.show(Mode.Important, "second", true);
            // A queued toast becomes visible only on the next frame, not during the show call.
            EngineLoop.Frame();
            Assert.True(bodies[0].Visible);
            Assert.Equal("first", Text(bodies[0]));
            Assert.False(bodies[1].Visible);

            // The second waits while the first is still playing.
            EngineLoop.Frame();
            Assert.False(bodies[1].Visible);

            FinishAnim(bodies[0]);
            // Once the first body is Hidden, the second one should show within 5 frames.
            Assert.True(EngineLoop.RunUntil(() => bodies[1].Visible, 5));
            Assert.False(bodies[0].Visible);
            Assert.Equal("second", Text(bodies[1]));
        }

        [Fact]
        public void AToastWithoutQueueReplacesTheShownOne()
        {
            var bodies = MakeRoot();
            Root.show(Mode.Normal, "first");
            Root.show(Mode.Gorgeous, "now");
            Assert.False(bodies[0].Visible);
            Assert.True(bodies[2].Visible);
            Assert.Equal("now", Text(bodies[2]));
        }
    }
}

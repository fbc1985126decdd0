/*
 * Checks the pool's batched setup with 40 objects. Sixteen are created during Subscribe, 32 exist
 * after one frame, and all 40 by the third batch. The pool then reports itself and completes at
 * frame count 4.
 */
using Container;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Container.GameObjPoolUGUI (002_Pages/src/Container/GameObjPoolUGUI.cs): setupAsync creates its objects
    // 16 a frame (ObserveEveryValueChanged on the frame count, Take) and reports the pool two frames later.
    [Collection("EngineLoop")]
    public class GameObjPoolUGUITests
    {
        [Fact]
        public void SetupAsyncCreatesInBatchesOverFramesThenReportsThePool()
        {
            EngineLoop.Reset();
            var prefab = new GameObject("elem");
            var parent = new GameObject("parent").transform;
            var pool = new GameObjPoolUGUI<Transform>();
            GameObjPoolUGUI<Transform> reported = null;
            bool completed = false;

            pool.setupAsync(40, 0, prefab, parent).Subscribe(p => reported = p, () => completed = true);
            // The first batch of 16 is created during Subscribe itself, before any frame runs.
            Assert.Equal(16, pool.Transform.childCount);
            EngineLoop.Frame();
            Assert.Equal(32, pool.Transform.childCount);

            Assert.True(EngineLoop.RunUntil(() => completed, 10));
            Assert.Same(pool, reported);
            Assert.Equal(40, pool.Transform.childCount);
            // 40 = 16 + 16 + 8, so three batches, and the report and completion arrive by frame
            // count 4.
            Assert.Equal(4, Time.frameCount);
        }
    }
}

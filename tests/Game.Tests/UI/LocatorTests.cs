using Container;
using InputSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Singleton<T> (through Container.TemporaryListPool) and ServiceLocator<T> (through InputSystem.GameInput).
    [Collection("Engine")]
    public class LocatorTests
    {
        public LocatorTests() { EngineLoop.Reset(); }

        [Fact]
        public void TemporaryListPoolHandsOutOnePoolUntilCleared()
        {
            var a = TemporaryListPool.alloc<string>();
            a.List.Add("x");
            a.Dispose();
            var b = TemporaryListPool.alloc<string>();
            Assert.Same(a, b);
            Assert.Empty(b.List);
            b.Dispose();

            TemporaryListPool.clear();
            Assert.Null(Singleton<TemporaryListPool<string>>.InstanceOrNull);
            var c = TemporaryListPool.alloc<string>();
            Assert.NotSame(a, c);
        }

        [Fact]
        public void GameInputServiceIsCreatedOnceUnderTheRootAndDestroyedOnClear()
        {
            var input = ServiceLocator<GameInput>.Instance;
            Assert.True(ServiceLocator<GameInput>.Valid);
            Assert.Same(input, ServiceLocator<GameInput>.Instance);
            Assert.Same(ServiceLocator<ServiceLocatorRoot>.Instance.transform, input.transform.parent);
            EngineLoop.Frame();

            ServiceLocator<GameInput>.clear();
            EngineLoop.Frame();
            Assert.False(ServiceLocator<GameInput>.Valid);
            Assert.Null(ServiceLocator<GameInput>.InstanceOrNull);
            Assert.True(input == null);
        }

        [Fact]
        public void SetInstanceIsNotDestroyedWhenNotOwnedAndOnClearRuns()
        {
            var go = new GameObject("input");
            var input = go.AddComponent<GameInput>();
            var cleared = 0;
            ServiceLocator<GameInput>.set(input, false, () => cleared++);
            Assert.Same(input, ServiceLocator<GameInput>.Instance);

            ServiceLocator<GameInput>.clear();
            EngineLoop.Frame();
            Assert.Equal(1, cleared);
            Assert.False(input == null);
            Assert.False(ServiceLocator<GameInput>.Valid);
        }
    }
}

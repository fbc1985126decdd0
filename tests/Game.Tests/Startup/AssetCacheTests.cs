using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // The asset cache as the loader fills it: a bundle that one group (the installer's) holds is found by another group
    // (the game's, ""), which loads it under its own key; each group's release keeps the bundle for the other.
    [Collection("EngineLoop")]
    public class AssetCacheTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ABundleTwoGroupsHoldStaysWhenOneGroupLetsItGo(bool wholeGroup)
        {
            var cache = new GameObject("cache").AddComponent<IO.AssetCache>();
            try
            {
                cache.load("AssetInstaller2", "chara_01.unity3d", new IO.AssetBundleAccessor());
                var held = cache.getCache("", "chara_01.unity3d");     // as Loader.extractCache finds it, then loads it
                cache.load("", "chara_01.unity3d", held);

                if (wholeGroup) cache.unloadGroup("AssetInstaller2");
                else cache.unload("AssetInstaller2", "chara_01.unity3d");
                cache.unloadFlushForce();
                Assert.Same(held, cache.getCache("", "chara_01.unity3d"));

                cache.unload("", "chara_01.unity3d");
                cache.unloadFlushForce();
                Assert.Null(cache.getCache("", "chara_01.unity3d"));
            }
            finally
            {
                Object.DestroyImmediate(cache.gameObject);
            }
        }
    }
}

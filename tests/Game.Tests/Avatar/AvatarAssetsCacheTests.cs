using System.Collections.Generic;
using Common.Avatar;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Avatar
{
    // The clip cache avatars share: a clip stays loaded while anyone holds it, waits in the second
    // cache once nobody does, and is unloaded by release2ndCache (Game does it on scene changes).
    [Collection("EngineLoop")]
    public class AvatarAssetsCacheTests
    {
        class Cache : AvatarAssetsCache
        {
            public void add(string id, AnimationClip clip)
            {
                regist(new[] { id }, new[] { new DisposableAsset<AnimationClip>(id, clip) }, SecondCacheType.Clip);
            }
        }

        static Dictionary<string, AnimationClip> Load(AvatarAssetsCache cache, string clipName)
        {
            Dictionary<string, AnimationClip> result = null;
            cache.loadAnimations(new Dictionary<string, string> { { "anim_x01_chr", clipName } }).Subscribe(r => result = r);
            return result;
        }

        [Fact]
        public void ReleasedClipIsReusedFromTheSecondCacheUntilRelease2ndCache()
        {
            var cache = new Cache();
            var clip = new AnimationClip { name = "anim_x01_001_chr_001" };
            cache.add(clip.name, clip);

            // A second holder gets the same clip without loading it again.
            Assert.Same(clip, Load(cache, clip.name)["anim_x01_chr"]);
            cache.release(clip.name);
            cache.release(clip.name);

            // Nobody holds it now, but it waits in the second cache.
            Assert.Same(clip, Load(cache, clip.name)["anim_x01_chr"]);
            cache.release(clip.name);

            // Unloaded: a clip loaded again under that name is the new one, not the one that waited.
            cache.release2ndCache();
            var reloaded = new AnimationClip { name = clip.name };
            cache.add(clip.name, reloaded);
            Assert.Same(reloaded, Load(cache, clip.name)["anim_x01_chr"]);
        }

        [Fact]
        public void ReleaseOfAHeldClipKeepsItOutOfTheSecondCache()
        {
            var cache = new Cache();
            var clip = new AnimationClip { name = "anim_y01_001_arm_001" };
            cache.add(clip.name, clip);
            Load(cache, clip.name);

            // One of two holders gives it back: release2ndCache must not unload it.
            cache.release(clip.name);
            cache.release2ndCache();
            Assert.Same(clip, Load(cache, clip.name)["anim_x01_chr"]);
        }
    }
}

/*
 * Keeps a bounded, first-in-first-out pool of built avatars so that an avatar with identical build
 * parameters can be reused instead of rebuilt. The static constructor picks the pool size from the
 * device memory class. Only when that size is positive does it create an inactive holder object
 * that survives scene loads. addCache moves a builder's root under that holder and evicts and
 * disposes the oldest entry when the pool is full. getCache removes the first entry that matches
 * every parameter and returns it, so the caller owns it from then on.
 */
namespace Common.Avatar
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class AvatarInstanceCache
    {
        /// <summary>
        /// Maximum number of cached builders. At zero or below the holder is never created and
        /// addCache rejects every builder, so the cache is effectively off.
        /// </summary>
        private static int limit_ = 0;
        private static List<AvatarBuilder> cacheList_ = new List<AvatarBuilder>();
        /// <summary>
        /// Because this holder is inactive, any avatar root placed under it is inactive in the
        /// hierarchy while it sits in the cache.
        /// </summary>
        private static GameObject parent_ = null;

        // ========================================

        static AvatarInstanceCache()
        {
            switch (AppInfo.SystemMemorySizeType) {
            case AppInfo.MemorySizeType.Hi:         // 2GB以上
                limit_ = 0;
                break;
            case AppInfo.MemorySizeType.Amazing:   // 4GB以上
                limit_ = 0;
                break;
            default:
                limit_ = 0;
                break;
            }
            // Without a positive limit no holder object is made, and getCache then returns null on
            // its first check.
            if (limit_ <= 0) { return; }
            
            parent_ = new GameObject("Avatar Instance Cache");
            parent_.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(parent_);
        }

        /// <summary>
        /// Disposes every cached builder and empties the list. The holder object itself is kept for
        /// later entries.
        /// </summary>
        public static void clear()
        {
            cacheList_.ForEach(builder =>
            {
                builder.Dispose();
            });
            cacheList_.Clear();
        }

        /// <summary>
        /// Any builder the cache refuses is disposed here: one that is already disposed, or one
        /// offered while the cache is off. A null builder is simply ignored through the
        /// null-conditional call.
        /// </summary>
        public static void addCacheOrDispose(AvatarBuilder builder)
        {
            if (!addCache(builder)) {
                builder?.Dispose();
            }
        }

        public static bool addCache(AvatarBuilder builder)
        {
            if (limit_ <= 0) { return false; }
            if (builder == null) { return false; }
            if (builder.IsDisposed) { return false; }
            if (parent_ == null) { return false; }

            // A builder that is already cached counts as accepted and is not added again. This
            // keeps one builder from holding two slots and from being disposed twice on eviction.
            foreach(var cache in cacheList_){
                if (cache == builder) { return true; }
            }

            // Example: with a limit of 3 and [A,B,C] cached, adding D disposes A and leaves
            // [B,C,D].
            if (cacheList_.Count >= limit_) {
                // 古いものを破棄してからキャッシュ
                var release = cacheList_[0];
                cacheList_.RemoveAt(0);
                release.Dispose();
            }
            cacheList_.Add(builder);
            // Passing false keeps the root's local position, rotation and scale unchanged under
            // the holder.
            builder.AvatarRoot.transform.SetParent(parent_.transform, false);
            return true;
        }

        /// <summary>
        /// Does a linear scan and takes the first builder whose isEqual accepts all the parameters.
        /// The match is removed from the list, so eviction or clear can no longer dispose it.
        /// Returns null if there is no holder or no match.
        /// </summary>
        public static AvatarBuilder getCache(
            uint chrBaseIdHash,
            string bodyPartsId,
            string armId,
            string legId,
            IEnumerable<string> attachmentIds,
            IEnumerable<string> customPartsIds,
            AvatarSetting setting,
            AnimationRule.Param animParam
        )
        {
            if (parent_ == null) { return null; }

            // 判定
            var index = -1;
            for (var i = 0; i < cacheList_.Count; ++i) {
                if (cacheList_[i].isEqual(chrBaseIdHash, bodyPartsId, armId, legId, attachmentIds, customPartsIds, setting, animParam)) {
                    index = i;
                    break;
                }
            }
            if (index == -1) { return null; }
            var builder = cacheList_[index];
            cacheList_.RemoveAt(index);
            return builder;
        }
    }
}

namespace Common.Avatar
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SimpleSpring;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// The assets that avatars share and reuse: the animator controller with every state, the
    /// parts and the clips they load.
    /// Assets in use are counted (first cache); an asset nobody holds any more moves to the second
    /// cache, where a later load finds it again until release2ndCache unloads it.
    /// </summary>
    public class AvatarAssetsCache : IDisposable
    {
        /// <summary>The controller every main character's avatar plays its states with.</summary>
        public const string ALL_STATES_ANIMATION_CONTROLLER = "allStatesAnimationController";

        // Assets whose names start with "avatar" ship in the controller's bundle (see AnyObject.getAbName).
        private const string HUMANOID_AVATAR_PREFAB = "avatar_humanoid";
        private const string SHADOW_PREFAB = "avatar_shadow";
        private const string HQ_SHADOW_PREFAB = "avatar_shadow_hq";

        /// <summary>
        /// The bundle of that controller; it ships with the app, so the start-up registers it
        /// among the local asset files.
        /// </summary>
        public static string AllStatesAnimationControllerPath
        {
            get { return Configs.AssetPathConverter.convertAssetBundlePath(ALL_STATES_ANIMATION_CONTROLLER); }
        }

        /// <summary>The bundle an asset of a special skill (its logo, its model) is in: one bundle an asset.</summary>
        public static string getSpSkillAssetBundleName(string name)
        {
            return name;
        }

        public enum SecondCacheType
        {
            Controller,
            Parts,
            Attachment,
            Clip,
            Shadow,
        }

        /// <summary>A loaded asset with the id it is cached under.</summary>
        public class DisposableAsset<T> where T : UnityEngine.Object
        {
            public DisposableAsset(string id, T asset)
            {
                Id = id;
                Asset = asset;
            }

            public string Id { get; private set; }
            public T Asset { get; private set; }
        }

        /// <summary>A body, arm or leg model: skinned meshes blended onto one skeleton.</summary>
        public class BlendingParts
        {
            private SpringManagerList[] springs_;

            public BlendingParts(string id, GameObject prefab)
            {
                Id = id;
                Prefab = prefab;
                SkinMesh = prefab.GetComponent<Core.Mesh.RelocatedSkinMeshPrefab>();
                Avatar = prefab.GetComponent<AliceAvatar>();
                springs_ = prefab.GetComponentsInChildren<SpringManagerList>(true);
            }

            public string Id { get; private set; }
            public GameObject Prefab { get; private set; }
            public Core.Mesh.RelocatedSkinMeshPrefab SkinMesh { get; private set; }
            public AliceAvatar Avatar { get; private set; }

            /// <summary>True when any spring manager of the part runs.</summary>
            public bool getSpringManagerActive()
            {
                return springs_.Any(i => i != null && i.EnabledManager);
            }

            public void setSpringManagerActive(bool active)
            {
                Array.ForEach(springs_, i => { if (i != null) i.SetEmable(active); });
            }

            public void resetSplingManager()
            {
                Array.ForEach(springs_, i => { if (i != null) i.reset(); });
            }

            public void updateSpringManager(float dt)
            {
                Array.ForEach(springs_, i => { if (i != null) i.update(dt); });
            }
        }

        /// <summary>A weapon, special skill, accessory or part option attached to the avatar.</summary>
        public class AttachmentParts
        {
            private static readonly int[] blendTreeParameter_g = new int[] {
                Animator.StringToHash("DirectionX"),
                Animator.StringToHash("DirectionY"),
            };
            private const float CROSS_FADE_DURATION = 0.1f;

            private Animator[] animes_;

            public AttachmentParts(string tableId, string category, GameObject prefab)
            {
                TableId = tableId;
                Category = category;
                Prefab = prefab;
                ChildrenPrefab = new List<Transform>();
                foreach (Transform child in prefab.transform) {
                    ChildrenPrefab.Add(child);
                }
                Mesh = prefab.GetComponent<PrefabSkinMeshs>();
                animes_ = prefab.GetComponentsInChildren<Animator>(true);
            }

            public string TableId { get; private set; }
            public string Category { get; private set; }
            public GameObject Prefab { get; private set; }
            public List<Transform> ChildrenPrefab { get; private set; }
            public PrefabSkinMeshs Mesh { get; private set; }
            public List<Material> AllMaterial { get { return Mesh?.AllMaterial; } }

            public Animator[] getAnimes()
            {
                return animes_;
            }

            public void playAnim(int stateHash, int layer, float normalizedTime)
            {
                Array.ForEach(animes_, i => i.Play(stateHash, layer, normalizedTime));
            }

            public void playAnim(string stateName, int layer, float normalizedTime)
            {
                playAnim(Animator.StringToHash(stateName), layer, normalizedTime);
            }

            public void playCrossFadeAnim(int stateHash)
            {
                Array.ForEach(animes_, i => i.CrossFade(stateHash, CROSS_FADE_DURATION));
            }

            public void setActive(bool active)
            {
                Prefab.SetActive(active);
            }

            public void setAnimSpeed(float speed)
            {
                Array.ForEach(animes_, i => i.speed = speed);
            }

            public void setMoveBlendTreeParameter(float directionX, float directionY)
            {
                Array.ForEach(animes_, i => {
                    i.SetFloat(blendTreeParameter_g[0], directionX);
                    i.SetFloat(blendTreeParameter_g[1], directionY);
                });
            }
        }

        private class Entry
        {
            public UnityEngine.Object asset;
            public SecondCacheType type;
            public int refCount;
        }

        private Dictionary<string, Entry> cache_ = new Dictionary<string, Entry>();
        private Dictionary<string, Entry> secondCache_ = new Dictionary<string, Entry>();

        public AvatarAssetsCache() { }

        public virtual IObservable<RuntimeAnimatorController> loadAnimatorController()
        {
            return load<RuntimeAnimatorController>(ALL_STATES_ANIMATION_CONTROLLER, ALL_STATES_ANIMATION_CONTROLLER, SecondCacheType.Controller);
        }

        public IObservable<RuntimeAnimatorController> loadAnimatorController(string name)
        {
            return load<RuntimeAnimatorController>(name, name, SecondCacheType.Controller);
        }

        /// <summary>The clips of a state-to-clip map, keyed by state; a clip that fails to load is left out.</summary>
        public virtual IObservable<Dictionary<string, AnimationClip>> loadAnimations(Dictionary<string, string> clipNameMap)
        {
            var names = clipNameMap.Values.Distinct().ToArray();
            return Observable.WhenAll(names.Select(i => load<AnimationClip>(i, i, SecondCacheType.Clip).Catch((Exception _) => Observable.Return<AnimationClip>(null))).ToArray())
                .Select(clips => {
                    var byName = new Dictionary<string, AnimationClip>();
                    for (var i = 0; i < names.Length; ++i) {
                        if (clips[i] != null) byName[names[i]] = clips[i];
                    }
                    var dic = new Dictionary<string, AnimationClip>();
                    foreach (var pair in clipNameMap) {
                        AnimationClip clip;
                        if (byName.TryGetValue(pair.Value, out clip)) dic.Add(pair.Key, clip);
                    }
                    return dic;
                });
        }

        /// <summary>One clip from its bundle, not yet counted: regist counts it.</summary>
        protected IObservable<DisposableAsset<AnimationClip>> loadAnimationClip(string name)
        {
            return loadAsset<AnimationClip>(name, name).Select(i => new DisposableAsset<AnimationClip>(name, i));
        }

        /// <summary>Counts assets loaded outside the cache as in use under their ids.</summary>
        protected void regist<T>(string[] ids, DisposableAsset<T>[] assets, SecondCacheType type) where T : UnityEngine.Object
        {
            for (var i = 0; i < ids.Length && i < assets.Length; ++i) {
                if (assets[i] == null || assets[i].Asset == null) continue;
                addRef(ids[i], assets[i].Asset, type);
            }
        }

        public IObservable<GameObject> loadShadow(bool isHQShadow)
        {
            var name = isHQShadow ? HQ_SHADOW_PREFAB : SHADOW_PREFAB;
            return load<GameObject>(name, name, SecondCacheType.Shadow);
        }

        public IObservable<GameObject> loadHumanoidAvatarPrefab()
        {
            return load<GameObject>(HUMANOID_AVATAR_PREFAB, HUMANOID_AVATAR_PREFAB, SecondCacheType.Parts);
        }

        /// <summary>Body, arm and leg in the order of the ids, each a new instance of its part's model.</summary>
        public IObservable<BlendingParts[]> loadAllParts(string[] partsIds)
        {
            var tbl = AvatarpartsTableAccessor.Instance;
            return Observable.WhenAll(partsIds.Select(id =>
                load<GameObject>(id, tbl.getModelName(id), SecondCacheType.Parts)
                    .Select(prefab => new BlendingParts(id, instantiate(prefab)))).ToArray());
        }

        /// <summary>Every attachment of the ids, each a new instance of its model.</summary>
        public IObservable<AttachmentParts[]> loadAllAttachmentParts(string[] attachmentIds)
        {
            if (attachmentIds.Length == 0) {
                return Observable.Return(new AttachmentParts[0]);
            }
            var tbl = AvatarattachmentTableAccessor.Instance;
            return Observable.WhenAll(attachmentIds.Select(id =>
                load<GameObject>(id, tbl.getModelName(id), SecondCacheType.Attachment)
                    .Select(prefab => new AttachmentParts(id, tbl.getCategoryType(id), instantiate(prefab)))).ToArray());
        }

        /// <summary>Gives back one hold on an asset; the last one moves it to the second cache.</summary>
        public void release(string id)
        {
            Entry entry;
            if (string.IsNullOrEmpty(id) || !cache_.TryGetValue(id, out entry)) return;
            if (--entry.refCount > 0) return;
            cache_.Remove(id);
            secondCache_[id] = entry;
        }

        /// <summary>Unloads every asset nobody holds.</summary>
        public void release2ndCache()
        {
            foreach (var entry in secondCache_.Values) {
                unload(entry);
            }
            secondCache_.Clear();
        }

        public void Dispose()
        {
            release2ndCache();
            foreach (var entry in cache_.Values) {
                unload(entry);
            }
            cache_.Clear();
        }

        private IObservable<T> load<T>(string id, string assetName, SecondCacheType type) where T : UnityEngine.Object
        {
            return Observable.Defer(() => {
                Entry entry;
                if (cache_.TryGetValue(id, out entry) || secondCache_.TryGetValue(id, out entry)) {
                    addRef(id, entry.asset, type);
                    return Observable.Return((T)entry.asset);
                }
                return loadAsset<T>(id, assetName).Do(asset => addRef(id, asset, type));
            });
        }

        private void addRef(string id, UnityEngine.Object asset, SecondCacheType type)
        {
            Entry entry;
            if (!cache_.TryGetValue(id, out entry)) {
                if (secondCache_.TryGetValue(id, out entry)) {
                    secondCache_.Remove(id);
                } else {
                    entry = new Entry { asset = asset, type = type };
                }
                cache_.Add(id, entry);
            }
            ++entry.refCount;
        }

        private static IObservable<T> loadAsset<T>(string id, string assetName) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(assetName)) {
                return Observable.Throw<T>(new Exception("no asset for " + id));
            }
            var bundle = assetName.StartsWith("avatar") ? ALL_STATES_ANIMATION_CONTROLLER : assetName;
            return IO.AsyncAssetLoader.loadAssetBundleAssetAsync<T>(Configs.AssetPathConverter.convertAssetBundlePath(bundle), assetName);
        }

        private static GameObject instantiate(GameObject prefab)
        {
            var obj = UnityEngine.Object.Instantiate(prefab);
            obj.name = prefab.name;
            return obj;
        }

        private static void unload(Entry entry)
        {
            // Instances made from a prefab are destroyed by their avatars; the loaded asset itself goes here.
            if (entry.asset != null && !(entry.asset is GameObject)) {
                Resources.UnloadAsset(entry.asset);
            }
        }
    }
}

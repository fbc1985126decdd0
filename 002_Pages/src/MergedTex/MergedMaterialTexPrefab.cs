/*
 * Holds a list of MergedMaterialTexObj children and allocates all of their textures as one batch.
 * The original prefab is initialized once, either unloading its source textures or caching them by
 * name. It then acts as a template that instantiateAndAllocateAll clones, and many methods check
 * isPrefab_ to tell the original from a clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Diagnostics;

namespace MergedTex
{
    [ExecuteInEditMode]
    public sealed class MergedMaterialTexPrefab : MonoBehaviourEx
    {
        public bool IsPrefabInitialized { get {if(!isPrefab_){Error.stop();return false;}return isPrefabInitialized_;} }
        /// <summary>
        /// Requires an initialized original; the clone is parented without keeping world position
        /// and then allocated.
        /// </summary>
        public MergedMaterialTexPrefab instantiateAndAllocateAll(Transform parent, Manager manager, bool canRealloc = false, BinderBase.AllocationMode mode = BinderBase.AllocationMode.Default) {
            if (!isPrefab_) Error.stop();
            if (!isPrefabInitialized_) Error.stop();
            
            // In OnlyPinTexture mode the prefab itself is passed on, so its textures are only
            // pinned and no clone is made.
            var inst = (MergedMaterialTexPrefab)this;
            if (mode != BinderBase.AllocationMode.OnlyPinTexture) {
                inst = (MergedMaterialTexPrefab)Instantiate(this);
                inst.transform.SetParent(parent, false);
                // isPrefab_ is not serialized, so the clone starts at the initializer value true
                // and must be marked as an instance here.
                inst.isPrefab_ = false;
            }
            inst.allocateAll(manager, canRealloc, mode);
            return inst;
        }
        public void allocateAll(Manager manager, bool canRealloc = false, BinderBase.AllocationMode mode = BinderBase.AllocationMode.Default) {
            if (mode != BinderBase.AllocationMode.OnlyPinTexture) {
                if (isPrefab_) Error.stop();
            }
            // One parameter per child in a single batch, so every texture is merged, and re-packed
            // at most once, before any child receives UVs.
            var matTexObjs = mergedMaterialTexObjList_.Select(i => new BinderForMaterial.AllocationParam(i, null, canRealloc, mode)).ToArray();
            manager.allocObj(matTexObjs);
        }
        public void deallocAll(Manager manager) {
            if (isPrefab_ || manager == null) Error.stop();
            // Every child goes through deallocObj, including one never allocated, which stops with
            // an error.
            Array.ForEach(mergedMaterialTexObjList_, i => manager.deallocObj(i));
        }
        [Obsolete]
        public MergedMaterialTexObj findMaterialTexObj(string name) {
            return mergedMaterialTexObjList_.Single(i => i.name == name);
        }
        /// <summary>
        /// Runs once on the original; with several children sharing a name, the first child's
        /// texture is kept.
        /// </summary>
        public void firstInitializePrefab(bool unloadTextures) {
            if (!isPrefab_) Error.stop();
            if (isPrefabInitialized_) Error.stop();
            
            isPrefabInitialized_ = true;
            if (unloadTextures) {
                textureCache_ = null;
                foreach (var i in mergedMaterialTexObjList_) i.firstUnloadSourceTexture();
            } else {
                textureCache_ = new Dictionary<string, Texture2D>();
                foreach (var i in mergedMaterialTexObjList_) {
                    string texName; Texture2D tex;
                    i.firstPickupSourceTexture(out texName, out tex);
                    if (textureCache_.ContainsKey(texName)) continue;
                    textureCache_.Add(texName, tex);
                }
            }
        }
        public Texture2D getCachedTexture(string texName) {
            if (!isPrefab_) Error.stop();
            if (!isPrefabInitialized_) Error.stop();
            if (textureCache_ == null) { Error.stop(); return null; }
            Texture2D tex;
            if (textureCache_.TryGetValue(texName, out tex)) return tex;
            return null;
        }
        public IEnumerable<Texture2D> getCachedTextures() {
            if (textureCache_ == null) { Error.stop(); return null; }
            return textureCache_.Values;
        }
        /// <summary>
        /// After this, getCachedTexture stops with an error because the cache is null.
        /// </summary>
        public void unloadCachedTextures() {
            if (!isPrefab_) Error.stop();
            if (!isPrefabInitialized_) Error.stop();
            if (textureCache_ == null) return;
            foreach (var i in textureCache_) Resources.UnloadAsset(i.Value);
            textureCache_.Clear();
            textureCache_ = null;
        }
        
        [SerializeField] private MergedMaterialTexObj[] mergedMaterialTexObjList_;
        
        
        private bool isPrefab_ = true;
        private bool isPrefabInitialized_;
        /// <summary>
        /// Null until firstInitializePrefab keeps textures; also null on clones, since it is not
        /// serialized.
        /// </summary>
        private Dictionary<string, Texture2D> textureCache_;
    }
}

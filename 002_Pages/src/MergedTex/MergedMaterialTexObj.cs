/*
 * Attaches a merged-atlas texture to a Renderer's material. The binder calls __setTexCore__ with a
 * setup callback and __releaseTexCore__ to clear it; the component gives itself back through
 * Manager.deallocObj on forceRelease or destroy. The two first* methods read the shared material's
 * main texture so a prefab can cache or unload the source once.
 */
using System;

using UnityEngine;

using Diagnostics;

namespace MergedTex
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public sealed class MergedMaterialTexObj : MonoBehaviourEx {
        [SerializeField] private string defaultTexName_ = string.Empty;
        [SerializeField] private Renderer renderer_;
        public string DefaultTexName { get { return defaultTexName_; } }
        /// <summary>
        /// Null while released, so a hash of 0 is not confused with the released state.
        /// </summary>
        public uint? TexNameHash { get { return isReleased_ ? null : (uint?)texNameHash_; } }
        public void forceRelease() {
            if (isReleased_) return;
            manager_.deallocObj(this);
        }
        public void firstUnloadSourceTexture() {
            // Unloads the source texture through Resources while the renderer's shared material
            // still refers to it.
            if (renderer_.sharedMaterial.mainTexture != null) Resources.UnloadAsset(renderer_.sharedMaterial.mainTexture);
        }
        public void firstPickupSourceTexture(out string texName, out Texture2D tex) {
            texName = defaultTexName_;
            tex = (Texture2D)renderer_.sharedMaterial.mainTexture;
        }
        
        
        
        //	imple.
        //
        public void __setTexCore__(Manager manager, System.Action<Material> materialSetup, uint texNameHash) {
            if (!isReleased_) throw new SystemException();
            manager_ = manager;
            texNameHash_ = texNameHash;
            // renderer_.material gives this renderer its own instance, so the setup does not touch
            // the shared material.
            materialSetup(renderer_.material);
            isReleased_ = false;
        }
        public void __releaseTexCore__() {
            renderer_.material.mainTexture = null;
            isReleased_ = true;
        }
        
        
        
        private Manager manager_;
        private uint texNameHash_;
        private bool isReleased_ = true;
        
        
        //	unity message.
        //
        void Awake() {
            if (renderer_ == null) {
                Error.stop();
                return;
            }
        }
        void OnDestroy() {
            if (isReleased_) return;
            manager_.deallocObj(this);
        }
    }
}

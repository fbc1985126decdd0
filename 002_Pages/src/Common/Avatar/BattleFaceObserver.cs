/*
 * Keeps at most one registered face mesh active. When any registered object becomes enabled, every
 * other registered face is deactivated. Objects are keyed by name, so a second object with a name
 * already present is ignored. The enable subscriptions live until clear or the finalizer disposes
 * them.
 */
namespace Common.Avatar
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UniRx;
    using UniRx.Triggers;

    public sealed class BattleFaceObserver
    {
        private Dictionary<string, GameObject> meshMap_ = new Dictionary<string, GameObject>();
        private List<IDisposable> observableList_ = new List<IDisposable>();
        // ========================================
        
        public BattleFaceObserver()
        {
        }
        public void addFaceObject(GameObject faceMesh)
        {
            var key = faceMesh.name;
            if (meshMap_.ContainsKey(key)) { return; }
            meshMap_.Add(key, faceMesh);
            var observer = faceMesh
                .OnEnableAsObservable()
                .Subscribe(_ => faceChange(key));
            observableList_.Add(observer);
        }
        public void clear()
        {
            meshMap_.Clear();
            release();
        }

        private void faceChange(string key)
        {
            // Example: with faces A, B and C registered, enabling B sets A and C inactive.
            foreach(var pair in meshMap_){
                if (pair.Key == key) { continue; }
                pair.Value.SetActive(false);
            }
        }
        private void release()
        {
            observableList_.ForEach(observer => observer?.Dispose());
            observableList_.Clear();
        }
        ~BattleFaceObserver()
        {
            release();
        }
    }
}

/*
 * Keeps a set of part objects' Animators in step with a named avatar state by mapping each state
 * name to an Animator state hash. A subclass supplies the name-to-state map through
 * getSyncDataCore() and must call setupSyncData() to load it and find the "default" entry.
 * request() resolves a name through requestSync() and, when that reports a change, crossfades
 * every active Animator via playAnimation(). The current hash is remembered so each Animator
 * replays it instantly when its object is re-enabled; clearAnim() sets it to zero, which stops
 * that replay. Hash 0 means "no animation" throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;


namespace Common.Avatar
{
    public abstract class PartsSyncAnimController
    {
        /// <summary>
        /// The key in the sync map whose hash is used when a requested state name is not found.
        /// </summary>
        const string DEFAULT_STATE_KEY = "default";

        Transform[] targetTranses_;
        Animator[] targetAnims_;
        int currentStateHash_;
        int defaultStateHash_;

        /// <summary>
        /// Starts empty so requestSync() works before setupSyncData() runs: every lookup misses and
        /// falls back to the default hash, which is 0 at that point.
        /// </summary>
        Dictionary<string, int> syncData_ = new Dictionary<string, int>();
        
        bool isActive_ = true;


        public PartsSyncAnimController(IEnumerable<Transform> targets)
        {
            targetTranses_ = targets.ToArray();
            // Targets without an Animator are kept in targetTranses_ for setActive() but skipped
            // for every animation call, so the two arrays can differ in length and index.
            targetAnims_ = targetTranses_
                .Select(i => i.GetComponent<Animator>())
                .Where(i => i != null)
                .ToArray()
                ;

            foreach (var anim in targetAnims_)
            {
                // activeになったら再生し直す.
                anim.OnEnableAsObservable().Subscribe(_ =>
                {
                    // Replays the remembered state with zero transition from time 0, so an object
                    // that was inactive during playAnimation() catches up when enabled; the
                    // subscription is tied to the Animator's lifetime by AddTo.
                    if (this.currentStateHash_ != 0)
                        anim.CrossFadeInFixedTime(this.currentStateHash_, 0, 0, 0);
                }).AddTo(anim);
            }
        }

        PartsSyncAnimController()
        {
        }

        /// <summary>
        /// reset state.
        /// </summary>
        public abstract void reset();

        /// <summary>
        /// Change animation state.
        /// </summary>
        /// <param name="avatarState"></param>
        public virtual void request(string avatarState, float transDuration, float fixedTime)
        {
            // Even when requestSync() reports a change, nothing plays if the resolved hash is 0.
            bool hasChanged = this.requestSync(avatarState);

            // if changed, start animation.
            if (hasChanged)
                playAnimation(currentStateHash_, transDuration, fixedTime);
        }

        /// <summary>
        /// set target objects active.
        /// </summary>
        public void setActive(bool active)
        {
            // Toggles every target, including those without an Animator.
            foreach (var target in targetTranses_)
                target.gameObject.SetActive(active);
        }

        /// <summary>
        /// I want to reset state.
        /// </summary>
        public void clearAnim()
        {
            // With the hash at 0, re-enabled Animators no longer replay, and the next
            // requestSync() reports a change unless the default hash is also 0.
            currentStateHash_ = 0;
        }
        
        /// <summary>
        /// I want to change manual animation speed.
        /// </summary>
        public void setAnimSpeed(float speed)
        {
            foreach(var animator in targetAnims_)
            {
                animator.speed = speed;
            }
        }

        /// <summary>
        /// 姿勢を更新させる.
        /// AnimationEvent_Actionのボーン取得タイミングで使用.
        /// </summary>
        public void forceUpdateAnim(float time)
        {
            foreach(var animator in targetAnims_)
            {
                // Advances each Animator immediately by the given number of seconds, so bone
                // transforms read right after this call reflect the new pose.
                animator.Update(time);
            }
        }


        protected int CurrentStateHash
        {
            get { return this.currentStateHash_; }
        }

        /// <summary>
        /// try-search state, and change state. returns changeState.
        /// </summary>
        protected bool requestSync(string avatarState)
        {
            // Only "was default and is still default" counts as no change; requesting the same
            // non-default state twice reports a change both times and replays it, e.g. "run"→123
            // twice gives true, true.
            var lastState = currentStateHash_;
            var lastDefault = lastState == defaultStateHash_;

            // search state.
            if (!syncData_.TryGetValue(avatarState, out currentStateHash_))
                // not found. use default state.
                currentStateHash_ = defaultStateHash_;

            // returns hasChanged.
            return !(lastDefault && lastState == currentStateHash_);
        }

        protected void playAnimation(int stateHash, float transDuration, float fixedTime)
        {
            // A zero hash (unmapped, empty, or not found on the Animator) plays nothing and skips
            // the triggerAnimChange() hook.
            if (stateHash == 0) return;

            // play animation.
            triggerAnimChange(stateHash);
            // Inactive Animators are skipped here; they pick up currentStateHash_ later through
            // the OnEnable subscription.
            foreach (var animator in targetAnims_)
            {
                // active filter.
                if (!animator.gameObject.activeInHierarchy) continue;
                // Re-enabled first, because an Animator that was disabled would not run the
                // crossfade.
                animator.enabled = true;
                animator.CrossFadeInFixedTime(stateHash, transDuration, 0, fixedTime);
            }
        }

        /// <summary>
        /// Replaces the whole map, so a key missing from the new map falls back to the default on
        /// the next request; if there is no "default" key, the default hash becomes 0.
        /// </summary>
        protected void setupSyncData()
        {
            // create sync-data. ([avatarState.name: animationHash])
            syncData_ = this.getSyncDataCore();

            // get default state hash.
            defaultStateHash_ = 0;
            syncData_.TryGetValue(DEFAULT_STATE_KEY, out defaultStateHash_);
        }

        /// <summary>
        /// Override point for subclasses; the base returns an empty map, so every request resolves
        /// to hash 0.
        /// </summary>
        protected virtual Dictionary<string, int> getSyncDataCore()
        {
            return new Dictionary<string, int>();
        }

        /// <summary>
        /// Called just before the Animators crossfade, and only for a non-zero hash.
        /// </summary>
        protected virtual void triggerAnimChange(int stateHash)
        {
        }


        protected Dictionary<string, int> convertHashMap(Dictionary<string, string> srcMap)
        {
            // create sync-data.
            return srcMap.ToDictionary(
                pair => pair.Key,
                pair =>
                {
                    // empty string -> hashCode 0.
                    if (string.IsNullOrEmpty(pair.Value))
                        return 0;

                    var hashCode = Animator.StringToHash(pair.Value);
                    // A state name is checked only against layer 0 of the first Animator, and
                    // unknown names become 0; with no Animators at all, the hash is kept
                    // unchecked.
                    if (this.targetAnims_.Length != 0 && !this.targetAnims_[0].HasState(0, hashCode))
                        hashCode = 0;    // disable animation.
                    return hashCode;
                });
        }
    }
}

/*
 * Hands the avatars in a dictionary out to a fixed set of tracker slots, then drives each slot's
 * head, name and body trackers. setup must run before update. It builds one AvatarSet per
 * TrackerSet, so avatarMap_[i] always feeds trackers_[i], and it creates a Name instance from
 * namePrefab_ for every set. Each update first frees slots whose avatar has a destroyed transform
 * or has left the dictionary. It then puts new avatars into free slots and fetches each slot's
 * transform list lazily. Finally it updates every TrackerSet, with visibility taken from the
 * parent HUD. Avatars beyond the slot count get no tracker until a slot frees up.
 */
using Container;
using Scenario.Character;
using UI;
using UnityEngine;
using Avatar = Scenario.Character.Avatar;

namespace Pages.Frame.HomeTop.CameraHUD.AvatarTracker
{
    [AddComponentMenu("Pages/Frame/HomeTop/CameraHud/AvatarTracker/Root")]
    public class Root : MonoBehaviourEx
    {
        [SerializeField] private Pages.Frame.HomeTop.CameraHUD.AvatarTracker.Name namePrefab_;
        [SerializeField] private RectTransform nameRoot_;
        [SerializeField] private TrackerSet[] trackers_;

        [System.Serializable]
        private class TrackerSet
        {
            public Head head;
            public Pages.Frame.HomeTop.CameraHUD.AvatarTracker.Name name;
            public Body body;

            public void setup(Pages.Frame.HomeTop.CameraHUD.AvatarTracker.Name name)
            {
                this.name = name;
                // Moving the new name plate to the first sibling makes it draw behind the later
                // siblings under nameRoot_.
                name.rectTransform.SetAsFirstSibling();
            }

            public void update(AvatarSet avtSet, bool vis, float dt, Camera camera, Vector3 camPos, Quaternion camRot)
            {
                // setAvatar is called every frame, but the trackers only reset when the avatar
                // changes.
                head.setAvatar(avtSet.body);
                name.setAvatar(avtSet.body);
                body.setAvatar(avtSet.body);

                head.visible = body.visible = vis;
                name.visible = vis;

                head.update(dt, avtSet.transList, camera, camPos, camRot);
                name.update(dt, avtSet.transList, camera, camPos, camRot);
                body.update(dt, avtSet.transList, camera, camPos, camRot);
            }
        }

        /// <summary>
        /// Parallel to trackers_, index for index.
        /// </summary>
        private CameraHUD.AvatarTracker.Root.AvatarSet[] avatarMap_;
        private Pages.Frame.HomeTop.CameraHUD.Root parent_;

        public void setup(Pages.Frame.HomeTop.CameraHUD.Root parent)
        {
            parent_ = parent;

            avatarMap_ = new AvatarSet[trackers_.Length];
            for(var i = 0; i < avatarMap_.Length; ++i) { avatarMap_[i] = new AvatarSet(); }

            for (var i = 0; i < trackers_.Length; ++i) {
                var tSet = trackers_[i];
                tSet.setup(
                    Instantiate(namePrefab_, nameRoot_, false) as Pages.Frame.HomeTop.CameraHUD.AvatarTracker.Name);
                tSet.body.setup();
                // The head tracker is given its slot's fraction of the tracker count; with 4
                // trackers that is 0, 0.25, 0.5 and 0.75.
                tSet.head.setup(i / (float)trackers_.Length);
            }
        }

        private class AvatarSet
        {
            public Avatar body;
            public Transform[] transList;
        }

        public void update(float dt, Camera camera, Vector3 camPos, Quaternion camRot, ReadOnlyDictionary<uint, Avatar> avatars)
        {
            for(var i = 0; i < avatarMap_.Length; ++i) {
                var avt = avatarMap_[i];
                if(avt.body == null) { continue; }

                // A destroyed Unity Transform compares equal to null, so losing any one part of
                // the avatar frees its slot.
                if( avt.transList != null ) {
                    var releaseFlag = false;
                    foreach( var trans in avt.transList ) {
                        if( trans != null ) { continue; }
                        releaseFlag = true;
                        break;
                    }

                    if( releaseFlag ) {
                        avt.body = null;
                        avt.transList = null;
                        continue;
                    }
                }

                {
                    var cur = false;
                    // A slot is kept only if its avatar is still one of the dictionary's values.
                    foreach(var ava in avatars) { cur |= ava.Value == avt.body;}
                    if(cur) { continue; }

                    avt.body = null;
                    avt.transList = null;
                }
                
            }

            foreach(var ava in avatars) {
                // Null values are skipped, and an avatar that already has a slot is not added a
                // second time.
                if(ava.Value == null) { continue; }
                var cur = false;
                for(var i = 0; i < avatarMap_.Length && !cur; ++i) { cur = ava.Value == avatarMap_[i].body; }
                if(cur) { continue; }

                // The avatar takes the first free slot. If none is free it gets no tracker this
                // frame, and it is tried again next frame.
                for(var i = 0; i < avatarMap_.Length; ++i) {
                    var avt = avatarMap_[i];
                    if(avt.body != null) { continue; }

                    avt.body = ava.Value;
                    // A null transList marks the slot for the transform lookup below.
                    avt.transList = null;
                    break;
                }
            }

            foreach(var avt in avatarMap_) {
                if(avt.body == null || avt.transList != null) { continue; }

                // If any link in the chain is missing, the list stays null and the lookup is
                // retried next frame. Until then the trackers fail and stay hidden.
                avt.transList = avt.body?.AvatarBuilder?.AvatarProvider?.Avatar
                    ?.GetComponentsInChildren<Transform>();
            }

            for( var i = 0; i < trackers_.Length; ++i ) {
                // The trackers are hidden while the parent is completely hidden or force-hidden.
                trackers_[i].update(avatarMap_[i], !parent_.IsCompletelyHidden && !parent_.forceHide, dt, camera, camPos, camRot);
            }
        }
    }
}

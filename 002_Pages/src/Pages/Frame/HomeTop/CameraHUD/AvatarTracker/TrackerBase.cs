/*
 * Base for HUD elements pinned to one named transform of an avatar. setAvatar switches the target
 * and resets the cached transform and the scale. update checks visibility, the camera and the
 * avatar, finds the target by name once, and raises its position. It then rejects points behind
 * the camera, advances tCnt_ and hands the world and screen positions to updateCore. Every failure
 * goes through failed(), which zeroes tCnt_ and deactivates the object, so subclass intro
 * animations restart from the beginning when the element reappears.
 */
using System.Linq;
using Common.Avatar;
using Scenario.Character;
using UnityEngine;
using Avatar = Scenario.Character.Avatar;

namespace Pages.Frame.HomeTop.CameraHUD.AvatarTracker
{
    public abstract class TrackerBase : MonoBehaviourEx
    {
        public bool visible;

        private Avatar avatar_;
        private uint charaId_;

        protected Transform targetTrans_;

        /// <summary>
        /// Seconds the element has been shown without interruption. failed() resets it to zero.
        /// </summary>
        protected float tCnt_;

        protected abstract string TargetObjName { get; }

        public virtual bool setAvatar(Avatar avatar)
        {
            // A null avatar compares with chara id 0, so repeated null calls also report no
            // change.
            if(avatar_ == avatar && charaId_ == (avatar?.CharaBaseId ?? 0)) { return false; }
            avatar_ = avatar;
            charaId_ = avatar?.CharaBaseId ?? 0;
            targetTrans_ = null;
            yOffsetScale_ = 1f;
            if(avatar != null) {
                yOffsetScale_ = avatar.AvatarBuilder.AvatarProvider.gameObject.transform.lossyScale.y;
            }
            return true;
        }

        /// <summary>
        /// Lifts the target by OffsetWPosY scaled by the avatar's y scale, so smaller avatars get a
        /// smaller lift.
        /// </summary>
        private float yOffsetScale_ = 1f;

        public virtual bool update( float dt, Transform[] avtTrnList,
                                    Camera camera, Vector3 camPos, Quaternion camRot)
        {
            if(!visible) { return failed(); }
            if(camera == null) { return failed(); }

            var avt = avatar_?.AvatarBuilder?.AvatarProvider?.Avatar;
            if(avt == null || avt.gameObject==null || avtTrnList == null) {
                targetTrans_ = null;
                return failed();
            }
            
            // isFirst is true when the object was inactive, that is, it is reappearing, or when
            // the target has just been found.
            var docommiting = !gameObject.activeSelf;

            if( targetTrans_ == null ) {
                // The first transform whose name matches is used.
                targetTrans_ = avtTrnList.FirstOrDefault(i => i.name == TargetObjName);
                if(targetTrans_ == null) {
                    Diagnostics.Error.warn("object is not found:" + TargetObjName);
                    return failed();
                }
                docommiting = true;
            }
            
            var pos = targetTrans_.position;
            // Taking the minimum with the current scale means the lift can only shrink while the
            // same avatar is set. For example, a scale of 1 and then 0.8 gives 0.23 * 0.8 for
            // Name. A new setAvatar resets it.
            yOffsetScale_ = System.Math.Min( yOffsetScale_,
                avatar_.AvatarBuilder.AvatarProvider.gameObject.transform.lossyScale.y );
            pos.y += OffsetWPosY * yOffsetScale_;

            // Points at or behind the camera plane (a forward dot of 0.00001 or less) are rejected
            // before any screen projection.
            if( 0.00001f >= Vector3.Dot( pos - camPos, camRot * new Vector3(0, 0, 1) ) ) {
                return failed();
            }

            // The timer advances only after all of the checks have passed.
            tCnt_ += dt;

            if(!updateCore( dt, docommiting, pos,
                            RectTransformUtility.WorldToScreenPoint(camera, pos),
                            camera, camPos, camRot ) )
            {
                return failed();
            }

            gameObject.SetActive(true);
            return true;
        }

        private bool failed()
        {
            tCnt_ = 0f;
            gameObject.SetActive(false);
            return false;
        }

        protected virtual float OffsetWPosY { get { return 0.0f; } }

        protected abstract bool updateCore( float dt, bool isFirst,
                                            Vector3 tgtWPos, Vector2 tgtSPos,
                                            Camera camera, Vector3 camPos, Quaternion camRot);
    }
}

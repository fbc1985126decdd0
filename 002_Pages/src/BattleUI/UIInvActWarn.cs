/*
 * Shows a warning panel that drifts toward the current player's viewport position and tilts with
 * it. show instantiates the body once and hide starts its fade-out. update, which the owner must
 * call with the frame delta, moves and rotates the panel and destroys it once the animator reaches
 * the Hidden state.
 */
using System;
using Common;
using UnityEngine;

namespace BattleUI
{
    public class UIInvActWarn : MonoBehaviourEx
    {
        [SerializeField]
        Animator bodyPrefab_ = null;

        [SerializeField]
        PositioningParam posPrm_ = new PositioningParam();

        Animator body_ = null;

        RectTransform bodyTrans_ = null;

        Vector2 tgtPos_;

        [Serializable]
        class PositioningParam
        {
            public Vector2 rotRate = new Vector2(30f, 30f);
            public float fadeHL = 0.1f;
        }

        public void show()
        {
            if (body_ != null)
                return;

            body_ = Instantiate(bodyPrefab_, rectTransform, false);
            bodyTrans_ = (RectTransform)body_.transform;
            // The target starts at the viewport centre and stays there on frames without a current
            // player.
            tgtPos_ = new Vector2(0.5f, 0.5f);

            update(0f);
        }

        public void hide()
        {
            if (body_ == null)
                return;

            var aniInfo = body_.GetCurrentAnimatorStateInfo(0);
            // Only a panel that is fading in or idle is sent to FadeOut, so repeated hide calls do
            // not restart the fade.
            if (aniInfo.shortNameHash == AnimNHash.FadeIn ||
                    aniInfo.shortNameHash == AnimNHash.Idle)
            {
                body_.Play(AnimNHash.FadeOut, 0, 0f);
            }
        }

        public void update(float dt)
        {
            if (body_ == null)
                return;

            var aniInfo = body_.GetCurrentAnimatorStateInfo(0);
            if (aniInfo.shortNameHash == AnimNHash.Hidden)
            {
                DestroyImmediate(bodyTrans_.gameObject);
                body_ = null;
                bodyTrans_ = null;
                return;
            }

            var m = UnitManager.Instance;
            var camC = BattleCameraCtrl.Instance;
            var u = m.getCurrentPlayer();
            if (null != u)
            {
                var pos = u.transform.position;
                var cam = camC.getCameraComponent();

                var posS = (Vector2)cam.WorldToScreenPoint(pos);
                // Dividing by the camera's pixel size gives viewport coordinates; clamping pins
                // the panel to the edge when the player is off screen.
                posS = new Vector2(posS.x / cam.pixelWidth, posS.y / cam.pixelHeight);

                tgtPos_ = new Vector2(Mathf.Clamp01(posS.x), Mathf.Clamp01(posS.y));
            }

            var rate = PMath.Statics.calcRateByHalfLife(posPrm_.fadeHL, dt);
            // 現在の位置を更新
            var srcVal = bodyTrans_.anchorMin;
            // Blends the old and target anchors by the half-life rate. At val.x = 1 the y rotation
            // is (1 - 0.5) * 30 = 15 degrees, and at the centre 0.5 it is zero.
            var val = (srcVal * rate) + (tgtPos_ * (1f - rate));
            // Min and max anchors are kept equal, so the panel is anchored to a single point.
            bodyTrans_.anchorMax = bodyTrans_.anchorMin = val;
            bodyTrans_.localRotation = Quaternion.Euler(
                    (val.y - 0.5f) * posPrm_.rotRate.y,
                    (val.x - 0.5f) * posPrm_.rotRate.x,
                    0f
                );
        }
    }
}

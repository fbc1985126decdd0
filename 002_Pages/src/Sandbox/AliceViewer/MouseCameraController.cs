/*
 * Turns mouse input into an orbit camera around the parent's origin. The camera is described by a
 * yaw and pitch rotation, an eye and a target point in orbit space, and a roll angle. update reads
 * the wheel and drags each frame, changes those values and calls apply to write the transform.
 * When something else moves the camera, the transform-changed trigger calls transToParam to read
 * the values back from the transform, but it skips this when update moved the camera itself.
 * update must be called once per frame for drags to track.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Sandbox.AliceViewer
{
    internal sealed class MouseCameraController
    {
        /// <summary>
        /// With zero rotation the eye sits at +z looking at the origin, which is a 180 degree yaw;
        /// multiplying by this rotation cancels it, so such a transform reads back as zero
        /// rotation.
        /// </summary>
        private static readonly Quaternion defaultRot_g_ = Quaternion.Euler(0f, 180f, 0f);

        private Transform trans_;
        private GUICollider guiCollider_;

        private Func<bool> isOverGUI_;
        private bool isDragging_;

        private Vector3 pastMousePos_ = Vector3.zero;
        private Vector3 rotEuler_ = Vector3.zero;
        private Vector3 localEyePos_ = Vector3.zero;
        private Vector3 localEyeTargetPos_ = Vector3.zero;
        private float camZRotEuler_; //カメラに歪みを加える処理が入っている場合差分から差し引け

        /// <summary>
        /// Set by update; while it is true the transform-changed callback skips reading back, so
        /// apply's own writes are not converted again.
        /// </summary>
        private bool hasChanged_;

        /// <summary>
        /// Trueの場合横、Falseの場合全方向に動く
        /// </summary>
        public bool IsRoteteYOnly { get; set; }



        public MouseCameraController(Camera camera, GUICollider guiCollider )
        {
            trans_ = camera.transform;
            changeGUICollider(guiCollider);

            // The default eye is 3 units out on z, looking at the origin.
            localEyePos_ = new Vector3(0f, 0f, 3f);
            localEyeTargetPos_ = Vector3.zero;
            rotEuler_ = Vector3.zero;

            var observableTrigger = camera.gameObject.AddComponent<ObservableTransformHasChangedTrigger>();
            observableTrigger.OnChangedAsObservable().Subscribe(_ =>
            {
                if (hasChanged_) { return; }
                transToParam();
            });
        }

        public void setParam(Vector3 rotEuler, Vector3 pos, float eyeTargetDistance, float camZRotEuler)
        {
            rotEuler_ = rotEuler;
            localEyePos_ = pos;
            // The target sits eyeTargetDistance toward -z from the eye; for example pos (0,1,3)
            // with distance 3 gives target (0,1,0).
            localEyeTargetPos_ = new Vector3(pos.x, pos.y, pos.z - eyeTargetDistance);
            camZRotEuler_ = camZRotEuler;

            apply();
        }

        public void getCurrentParam(out Vector3 rotEuler, out Vector3 pos, out float eyeTargetDistance, out float camZRotEuler)
        {
            rotEuler = rotEuler_;
            pos = localEyePos_;
            // The reported distance is the straight-line distance, and zooming changes it because
            // zooming moves only the eye.
            eyeTargetDistance = Vector3.Distance(localEyePos_, localEyeTargetPos_);
            camZRotEuler = camZRotEuler_;
        }

        public void update()
        {
            var camMove = 0f;
            // Wheel forward gives -0.1 on z, which moves an eye at +z toward the origin, and wheel
            // backward gives +0.1; the wheel is ignored while the pointer is over the GUI.
            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            {   //マウスホイール変化を取得
                if (!isOverGUI_())
                {
                    camMove = -0.1f;
                }
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            {   //マウスホイール変化を取得
                if (!isOverGUI_())
                {
                    camMove = 0.1f;
                }
            }

            //ドラッグの終了条件はカメラを動かしていない場合。UIを見ていても関係無しゥ
            if (Input.GetMouseButtonUp(0) ||
                Input.GetMouseButtonUp(1) ||
                Input.GetMouseButtonUp(2))
            {
                // Releasing any of the three buttons ends the drag, even if another button is
                // still held.
                isDragging_ = false;
            }

            //ドラッグの開始判定が悪い場合があるので直す
            if (((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(2)) && !isOverGUI_()) ||
                (Input.GetMouseButtonDown(1)))
            {
                // Left and middle drags start only off the GUI, while a right drag starts
                // anywhere; the current position is stored so the first delta is zero.
                isDragging_ = true;
                pastMousePos_ = Input.mousePosition;
            }

            var trasMove = Vector3.zero;
            if (isDragging_)
            {
                var mouseMove = Input.mousePosition - pastMousePos_;
                pastMousePos_ = Input.mousePosition;

                if (Input.GetMouseButton(1))
                {
                    // Pan is 0.0045 units per pixel with y inverted, so 100 pixels right moves eye
                    // and target by 0.45; rotating by minus the roll keeps the pan aligned with
                    // the rolled screen.
                    trasMove = new Vector3(mouseMove.x * 0.0045f, -mouseMove.y * 0.0045f, 0f);
                    trasMove = Quaternion.Euler(0, 0, -camZRotEuler_) * trasMove;
                }
                if (Input.GetMouseButton(0) )
                {
                    if (Input.GetKey(KeyCode.Z))
                    {
                      //Zキー押下時のみここを通る
                        if (!IsRoteteYOnly)
                        {
                            // Roll changes by 0.1 degree per pixel of horizontal movement.
                            camZRotEuler_ += mouseMove.x * 0.1f;
                        }
                    }
                    else
                    {
                      //左ボタン単独で押された場合ここを通る
                        if (!IsRoteteYOnly)
                        {
                            // 0.1 degree per pixel, so 100 pixels up adds 10 degrees of pitch;
                            // pitch is clamped just short of ±90 so the eye never passes straight
                            // over the target.
                            rotEuler_.x = Mathf.Clamp(rotEuler_.x + mouseMove.y * 0.1f, -89.9f, 89.9f);
                        }
                        rotEuler_.y += mouseMove.x * 0.1f;
                    }
                }
            }

            // Dragging counts as a change even without mouse movement, so apply runs on every
            // frame of a drag.
            hasChanged_ = camMove != 0f || isDragging_;
            if (!hasChanged_) { return; }
            localEyePos_ += trasMove;
            // Zoom moves only the eye along z and leaves the target in place.
            localEyePos_.z += camMove;
            localEyeTargetPos_ += trasMove;

            apply();
        }

        public void changeGUICollider(GUICollider guiCollider)
        {
            guiCollider_ = guiCollider;
            // With no collider the pointer is never over the GUI; otherwise it counts as over the
            // GUI whenever the collider reports input disabled.
            if (guiCollider_ == null)
            {
                isOverGUI_ = () => false;
            }
            else { isOverGUI_ = () => !(guiCollider_.isEnableInput()); }
        }



        /// <summary>
        /// 設定値とGUI情報から、カメラへ設定を適用する
        /// </summary>
        private void apply()
        {
            // Eye and target are rotated together by the orbit rotation about the parent's origin,
            // and the camera is then rolled about its view axis.
            var rot = Quaternion.Euler(rotEuler_);
            trans_.localPosition = rot * localEyePos_;
            trans_.LookAt(rot * localEyeTargetPos_);
            trans_.Rotate(0, 0, camZRotEuler_);
        }

        /// <summary>
        /// キャラクターの向きがローカルに固定されていることが前提
        /// </summary>
        private void transToParam()
        {
            var rot = trans_.localRotation * defaultRot_g_;
            var eulerRot = rot.eulerAngles;
            // Pitch is mapped from [0,360) to [-180,180), so 350 becomes (530 % 360) - 180 = -10;
            // roll is kept out of rotEuler_ and stored separately.
            rotEuler_ = new Vector3((eulerRot.x + 180f) % 360f - 180f, eulerRot.y, 0);
            // Undoing the orbit rotation gives the eye in orbit space, and the target is placed on
            // the z = 0 plane at the eye's x and y.
            localEyePos_ = Quaternion.Inverse(Quaternion.Euler(rotEuler_)) * trans_.localPosition;
            localEyeTargetPos_ = new Vector3(localEyePos_.x, localEyePos_.y, 0f);
            camZRotEuler_ = -eulerRot.z;
        }
    }
}

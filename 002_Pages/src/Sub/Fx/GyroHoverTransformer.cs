/*
 * Moves and tilts this object's local transform by the shared GyroHover offset, relative to the
 * pose saved in Start. Each frame it steps the hover, which runs once per frame across all users.
 * It can then add the scaled offset to the start position, turned by the start rotation and the
 * space correction, and it can rotate the object about an axis at right angles to the offset.
 */
using UnityEngine;
using Thr = System.Threading;

using Sub;

namespace Sub.Fx {

    /// <summary>
    /// GyroHover を使う座標の変形を行う
    /// </summary>
    public sealed class GyroHoverTransformer : MonoBehaviourEx {
        GyroHover gyroSmoothHover_ = new GyroHover(); 
        Vector3 defaultPos_;
        Quaternion defaultRot_;

        [SerializeField]
        bool usePosReaction_ = true;
        [SerializeField]
        float posSensitivity_ = 50.0f;

        [SerializeField]
        bool useRotReaction_ = true;
        [SerializeField]
        float rotSensitivity_ = 25.0f;

        /// <summary>
        /// 対象カメラとx=z平面の法線が一致しない場合などに使う方向補正クォータニオン
        /// </summary>
        [SerializeField]
        Quaternion additionalSpaceQua_ = Quaternion.identity;

        public GyroHoverTransformer() { }

        void Start() {
            // 初期座標と姿勢を保存しておく
            defaultPos_ = transform.localPosition;
            defaultRot_ = transform.localRotation;
        }

        void Update() {

            // 手ぶれ具合の取得
            gyroSmoothHover_.update();

            // 座標変換
            if (usePosReaction_) {
                // Pos widens to a Vector3 with z = 0; with Pos clamped to ±2 and sensitivity 50,
                // each axis moves at most 100 units before rotation.
                transform.localPosition = defaultPos_ + (defaultRot_ * additionalSpaceQua_ * (Vector3)(gyroSmoothHover_.Pos * posSensitivity_));
            }

            // 姿勢変換変換
            if (useRotReaction_) {
                // 0 0 側面手前方向から見てカメラ画面端が上下左右にくらいの傾きで手ブレするように計算する
                Vector3 q = additionalSpaceQua_ * Vector3.Cross(new Vector3(0.0f, 0.0f, 1.0f), gyroSmoothHover_.Pos);
                // The axis is z crossed with Pos, which is perpendicular to Pos with the same
                // length, and the angle is |Pos| × sensitivity degrees; Pos (0.2, 0) gives axis
                // (0, 0.2, 0) and 5 degrees.
                var quHover = Quaternion.AngleAxis(q.magnitude * rotSensitivity_, q);
                
                // The tilt is applied after defaultRot_, so it turns about the start orientation's
                // own axes.
                transform.localRotation = defaultRot_ * quHover;
            }
        }
    }
}

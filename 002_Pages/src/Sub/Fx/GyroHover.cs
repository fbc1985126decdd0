/*
 * Simulates a damped spring-weight point moved by changes in the device's accelerometer direction,
 * giving a 2D offset that sways and settles back toward the origin. All state lives in one static
 * Core that every GyroHover instance shares. update advances it at most once per frame however
 * many instances call it, so every user reads the same Pos. Each step adds the change in smoothed
 * direction to the position, pulls back with a spring, damps velocity by a half-life, integrates,
 * and clamps.
 */
using UnityEngine;
using Thr = System.Threading;

using Sub;

namespace Sub.Fx {

    /// <summary>
    /// ジャイロセンサーを使いバネ重り的ゆらゆら状態の計算をするクラス
    /// </summary>
    public sealed class GyroHover {

        /// <summary>
        /// Holds the frame number of the last step, which is compared with Time.frameCount to skip
        /// repeat calls within one frame.
        /// </summary>
        static int lastFrameCount_g = 0;
        static Core core_g = new Core();

        public GyroHover() { }

        public Vector2 Pos { get { return core_g.Pos; } }

        public void update() {
            if (Time.frameCount == lastFrameCount_g) {
                return;
            }
            lastFrameCount_g = Time.frameCount;
            core_g.update(Timer.Statics.fixedDeltaT(2.0f, false));
        }

        sealed class Core {
            const float HOVER_M = 10.0f;   // ゆらゆらっとしてる物体の質量
            const float AIRFRI_HL = 0.2f;  // 空気抵抗の半減期（摩擦で減速されるのにかかる秒数）
            const float SPRING_K = 5.5f;   // 引力定数

            // 移動平均を取るためのサンプラー
            // 静かな状態で加速度が0近辺になるよう調整してある
            PMath.SmoothLinedSamplerVector3 aclNSampler_ = new PMath.SmoothLinedSamplerVector3(4);

            // 状態ベクトル
            Vector2 pos_ = new Vector2(0.0f, 0.0f);
            Vector2 v_ = new Vector2(0.0f, 0.0f);

            public Core() { }

            public Vector2 Pos { get { return pos_; } }

            /// <summary>
            /// The spring pull changes velocity by kx/m once per step; a stretch of 1.0 takes 5.5 /
            /// 10 = 0.55 off the speed toward the origin in that step.
            /// </summary>
            public void update(float dt) {

                // 加速度計の方向の移動平均値をとる
                Vector3 currentAclN = aclNSampler_.Average;
                aclNSampler_.addSample(Input.acceleration.normalized);  // 大きさ1の加速度のサンプリング
                // Only the shift of the moving average moves the position, so a steady tilt stops
                // pushing once the average catches up with it.
                Vector3 diffAclN = aclNSampler_.Average - currentAclN;

                // 状態計算

                // 座標値をスクリーンの速度だけずらす
                pos_ += new Vector2(diffAclN.x, diffAclN.y);

                // バネの伸びを作る
                float stretch = pos_.magnitude;

                // 伸びない程度だったら引力とかの計算省略
                if (stretch > 0.001f) {
                    // フックの法則 F = -kx
                    float power = stretch * SPRING_K;

                    // 原点に引っ張る力を加える
                    // F = ma より a = F / m
                    v_ -= (power / HOVER_M) * (pos_ / stretch);
                }

                // 空気抵抗 (速度 v に比例)
                v_ *= PMath.Statics.calcRateByHalfLife(AIRFRI_HL, dt);

                // 物体を移動させる (v dt)
                pos_ += v_ * dt;

                // 適当な範囲に収める
                pos_.x = Mathf.Clamp(pos_.x, -2.0f, 2.0f);
                // Each axis is limited to ±2, which bounds what users multiply by their
                // sensitivity.
                pos_.y = Mathf.Clamp(pos_.y, -2.0f, 2.0f);

            }

        }

    }
}

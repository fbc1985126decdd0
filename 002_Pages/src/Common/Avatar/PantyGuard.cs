/*
 * Tracks a character's hip bone to decide each frame whether the underwear region can be seen from
 * a camera. The constructor and reset() locate the hip transform and read front and back pitch
 * limits from the costume table. refreshHipTrans() caches the hip pose, and isPantyVis() reads
 * only that cached pose. isPantyVis() first checks the camera's angle around the hip against a
 * limit blended from those two pitches. If that test passes, it builds a four-corner square around
 * the hip, stores it in CurPantySq, and reports true when any corner lies within a slightly
 * widened camera view cone.
 */
using UnityEngine;
using System.Linq;

namespace Common.Avatar
{
    // スカートめくれ防止回避処理.
    //
    // スカートめくれ防止処理はパンティの座標値から衣装に設定されたピッチ角を計算し.
    // 自機座標からパンティまでの角度が計算したピッチ角より↑だった場合めくれ防止処理を走らせめくれないようにしている.
    //
    // --- -- - 
    // 
    public sealed class PantyGuard
    {	
    	public Vector3    HipWPos { get; private set; }        // パンティの世界座標値.
    	public Quaternion HipWRot { get; private set; }        // パンティの回転.

    	/// <summary>
    	/// The square from the last call to isPantyVis() whose angle test passed; calls that fail
    	/// the test leave the previous square in place.
    	/// </summary>
    	public PantySquare CurPantySq { get; private set; } 

    #region exported.
        public PantyGuard( AliceAvatarProvider avtPrv )
        {
            reset( avtPrv );
        }
    #endregion
    #region implements.
#region exported.
    // properties.
        // パンティが有効か.
        public bool IsActive { get { return hipTrans_.gameObject.activeInHierarchy; } }
    #endregion
        
        // --- -- - 

        public void reset( AliceAvatarProvider avtPrv )
        {
            // パンティのHipに関連するTransformの記憶と座標取得.
            hipTrans_ = avtPrv.BodyAnimator.GetComponentsInChildren<Transform>( true /* inc inactive. */ )
                .First( i => i.name == "Body_1_hip" );
            // The search above throws if no descendant (inactive ones included) is named
            // Body_1_hip, so reset() never leaves hipTrans_ null; the pose is cached at once so
            // HipWPos and HipWRot are valid before the first visibility check.
            this.refreshHipTrans();
            
            // 基礎値計算.
            cosId_ = PMath.CRC32.compute( avtPrv.Body.Id, uint.MaxValue );
            //...衣装IDからピッチ基礎値を取得してしまおう.
            var ctbl = Singleton<Costume_BaseTableAccessor>.Instance;
            // The table is keyed by a CRC32 of the body Id seeded with uint.MaxValue; both results
            // are in degrees and are only converted to radians inside getPantyPitch().
            pantyPitchF_ = ctbl.getPantyPitchF( cosId_ );
            pantyPitchB_ = ctbl.getPantyPitchB( cosId_ );
        }

        /// <summary>
        /// Call this whenever the hip may have moved, because isPantyVis() uses only these cached
        /// values; the position is pushed 0.07 units along the hip's negative local X, so a hip at
        /// the origin with identity rotation gives (-0.07, 0, 0).
        /// </summary>
        public void refreshHipTrans()
        {
            HipWRot = hipTrans_.rotation;
            HipWPos = hipTrans_.position + HipWRot * new Vector3( -0.07f, 0f, 0f );
        }
        
        // パンティ自体が見えているか.
        public bool isPantyVis( Camera cam, Transform camTrans )
        {
            // An inactive hip hierarchy counts as not visible and leaves CurPantySq unchanged.
            if( !IsActive ) return false;
            
            // パンティの位置とカメラへの角度について.
            var camPos = camTrans.position;
            var camRot = camTrans.rotation;
            var hipRot = HipWRot;
            var hipPos = HipWPos;
                    
            // The camera-to-hip offset is projected onto the hip's own axes, with Z flipped, so
            // the angles below are measured in the hip's frame and do not depend on world
            // orientation.
            var diffHipCamVec = hipPos - camPos;
            Vector3   hipAxisY  = hipRot * new Vector3( 0, 1, 0 ); // face.
            Vector3   hipAxisX  = hipRot * new Vector3( 1, 0, 0 ); // leftside.
            Vector3   hipAxisZ  = hipRot * new Vector3( 0, 0, -1 ); // back.

            bool chkVis;
            
            // カメラへのパンティの位置を求める.
            var wldY = Vector3.Dot( diffHipCamVec, hipAxisY );
            var wldX = Vector3.Dot( diffHipCamVec, hipAxisX );
            var wldZ = Vector3.Dot( diffHipCamVec, hipAxisZ );
            // pitch is the camera's direction around the hip's X axis and selects the blend
            // between front and back limits; yaw is the elevation of that direction along the
            // hip's X axis.
            var pitch = Mathf.Atan2( -wldY,  wldZ );
            var yaw = Mathf.Atan2(   wldX, Mathf.Sqrt( wldY * wldY + wldZ * wldZ ) );
            // The angle test passes when yaw is larger than the blended limit; for example, a
            // limit of 20° (0.349 rad) passes for yaw 0.5 and fails for yaw 0.2.
            if( chkVis = ( getPantyPitch( pitch ) < yaw ) )
            {
                // スクワァア作っておく.
                PantySquare ps;
                
                // The front pair of corners sits 0.13 units along -hipAxisZ and spans ±0.06 on
                // hipAxisY; the back pair sits 0.15 along +hipAxisZ and spans ±0.10, so the square
                // is a trapezoid that is wider at the back.
                ps.wpLF = hipAxisY * 0.06f + hipAxisZ * 0.02f - hipAxisZ * 0.15f + hipPos;
                ps.wpRF = -hipAxisY * 0.06f + hipAxisZ * 0.02f - hipAxisZ * 0.15f + hipPos;
                ps.wpLB = hipAxisY * 0.10f + hipAxisZ * 0.02f + hipAxisZ * 0.13f + hipPos;
                ps.wpRB = -hipAxisY * 0.10f + hipAxisZ * 0.02f + hipAxisZ * 0.13f + hipPos;
                ps.spLF = getTrueSPosFromWPos( cam, ps.wpLF );
                ps.spRF = getTrueSPosFromWPos( cam, ps.wpRF );
                ps.spLB = getTrueSPosFromWPos( cam, ps.wpLB );
                ps.spRB = getTrueSPosFromWPos( cam, ps.wpRB );
                // spTop ends as the corner with the largest screen y and spBtm as the corner with
                // the smallest, chosen by pairwise comparisons across all four corners.
                ps.spTop = ( ps.spLF.y < ps.spRF.y ) ? ps.spRF : ps.spLF;
                ps.spTop = ( ps.spTop.y < ps.spLB.y ) ? ps.spLB : ps.spTop;
                ps.spTop = ( ps.spTop.y < ps.spRB.y ) ? ps.spRB : ps.spTop;
                ps.spBtm = ( ps.spLF.y < ps.spRF.y ) ? ps.spLF : ps.spRF;
                ps.spBtm = ( ps.spBtm.y < ps.spLB.y ) ? ps.spBtm : ps.spLB;
                ps.spBtm = ( ps.spBtm.y < ps.spRB.y ) ? ps.spBtm : ps.spRB;

                // CurPantySq is assigned only inside this branch.
                CurPantySq = ps;
            }

            // --------------------------------------------------------
            // 最錯乱点スクリーン座標以内に入っているかチェック.

            if( chkVis )
            {
                // 画角に関する下準備ここから.
                var pitchAng = ( cam.fieldOfView / 2.0f ) * ( Mathf.PI / 180.0f );
                // The horizontal half-angle is approximated by scaling the vertical half-angle by
                // the aspect ratio; at 60° FOV and 16:9 this gives 0.524 and about 0.931 rad.
                var yawAng = pitchAng * cam.aspect;

                Vector3   axisX  = camRot * new Vector3( 1, 0, 0 ); // leftside.
                Vector3   axisY  = camRot * new Vector3( 0, 1, 0 ); // up.
                // Because && binds tighter than || and chkVis is already true here, the expression
                // below is true as soon as any one of the four corners passes isScreenInside().
                Vector3   axisZ  = camRot * new Vector3( 0, 0, 1 ); // forward.

                // チェック.
                chkVis = chkVis 
                    && isScreenInside( CurPantySq.wpLF, cam, camPos, axisX, axisY, axisZ, pitchAng, yawAng )
                    || isScreenInside( CurPantySq.wpRF, cam, camPos, axisX, axisY, axisZ, pitchAng, yawAng )
                    || isScreenInside( CurPantySq.wpLB, cam, camPos, axisX, axisY, axisZ, pitchAng, yawAng )
                    || isScreenInside( CurPantySq.wpRB, cam, camPos, axisX, axisY, axisZ, pitchAng, yawAng );
            }

            return chkVis;
        }

        /// <summary>
        /// Holds the four world corners (L/R and F/B as named), their screen positions from
        /// getTrueSPosFromWPos(), and the highest and lowest of those screen points.
        /// </summary>
        public struct PantySquare
        {
            // @param[in] sp Screen Point.
            // @param[in] wp World Point.

            public Vector3 wpLF, wpRF, wpLB, wpRB;
            public Vector2 spLF, spRF, spLB, spRB;
            public Vector2 spTop, spBtm;
        }

    #region private.

        // 基礎ピッチ角取得.
        float getPantyPitch( float theta )
        {
            // Blends the two costume limits by |normalized theta| / π; Mathf.Lerp clamps that
            // ratio to 0..1, so 0 gives pantyPitchF_, π gives pantyPitchB_, and π/2 gives the
            // midpoint (front 10°, back 30° → 20°), which is then converted to radians.
            return Mathf.Lerp( pantyPitchF_, pantyPitchB_,
                Mathf.Abs( PMath.Statics.normalizeRadian( theta ) / Mathf.PI ) ) * Mathf.Deg2Rad;
        }

        // スクリーン内判定.
        bool isScreenInside( Vector3 wPos, Camera cam, Vector3 camPos, 
                Vector3 camAxisX, Vector3 camAxisY, Vector3 camAxisZ, float fovPitch, float fovYaw )
        {
            // Measures how far the direction to the point deviates from the camera's forward axis,
            // separately in the vertical and horizontal planes, using absolute dots so both sides
            // of the view count alike.
            var dNorm = ( wPos - camPos ).normalized;

            var dot_camZ = Vector3.Dot( camAxisZ, dNorm );
            var dot_camY = Mathf.Abs( Vector3.Dot( camAxisY, dNorm ) );
            var dot_camX = Mathf.Abs( Vector3.Dot( camAxisX, dNorm ) );
            var pitch = Mathf.Atan2( dot_camY, dot_camZ );
            // A point behind the camera has a negative forward dot, so its angles exceed π/2 and
            // it fails for any normal FOV; the 1.05 factor accepts points slightly outside the
            // view, e.g. 0.524 rad becomes 0.550.
            var yaw = Mathf.Atan2( dot_camX, dot_camZ );

            // n % 余らせておく.
            return pitch < fovPitch * 1.05f && yaw < fovYaw * 1.05f;
        }
        
        // シェーダによって微妙にずれるピクセル数を厳密に判定できるよう補正をかける.
        Vector2 getTrueSPosFromWPos( Camera cam, Vector3 wPos )
        {
            // WorldToScreenPoint gives pixels within the camera's own target; dividing by its
            // pixel size and multiplying by Screen size rescales them, so (480, 270) on a 960×540
            // camera becomes (960, 540) on a 1920×1080 screen; depth is dropped by the cast.
            var sp = (Vector2)cam.WorldToScreenPoint( wPos );
            sp.x = ( sp.x / cam.pixelWidth ) * Screen.width;
            sp.y = ( sp.y / cam.pixelHeight ) * Screen.height;
            return sp;
        }

        // --- -- -

        Transform hipTrans_;        // パンティの座標を得るため.
        /// <summary>
        /// The CRC32 of the body Id computed in reset(); it is used there as the costume table key.
        /// </summary>
        uint cosId_;                // 衣裳ID.

        float pantyPitchF_;         // 正面のピッチ角ベース.
        float pantyPitchB_;         // 背面のピッチ角ベース.
    #endregion
    #endregion
    }
}

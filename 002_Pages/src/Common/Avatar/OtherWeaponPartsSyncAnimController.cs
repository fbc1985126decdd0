/*
 * A weapon animation controller with no state of its own: both constructors only choose the
 * OtherWeapon or OtherSpWeapon category from the SP flag. reset requests "default" with zero
 * transition and zero fixed time, then calls clearAnim.
 */
namespace Common.Avatar
{
    /// <summary>
    /// その他武器の動祖制御クラス
    /// </summary>
    public sealed class OtherWeaponPartsSyncAnimController : WeaponPartsSyncAnimController
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetParts">対象パーツ</param>
        /// <param name="isSP">SPパーツ用かのフラグ</param>
        public OtherWeaponPartsSyncAnimController(AvatarAssetsCache.AttachmentParts targetParts, bool isSP)
            : base(targetParts.ChildrenPrefab, isSP ? Category.OtherSpWeapon : Category.OtherWeapon)
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targets">対象パーツ</param>
        /// <param name="isSP">SPパーツ用かのフラグ</param>
        public OtherWeaponPartsSyncAnimController(System.Collections.Generic.IEnumerable<UnityEngine.Transform> targets, bool isSP)
            : base(targets, isSP ? Category.OtherSpWeapon : Category.OtherWeapon)
        {
        }

        public override void reset()
        {
            // The "default" request is issued before clearAnim, so the part is put back into its
            // default state and only then cleared.
            request("default", 0, 0); //武器は通常では高速化影響を受けないため0で設定
            clearAnim();
        }
    }
}

using UnityEngine;

namespace Btl.UnitCtrl.Enemy
{
    /// <summary>
    /// 行動モーション種別
    /// たぶん将来的に追加されることになると思います
    /// </summary>
    public enum EnemyMotionType
    {
        Wait = 1,
        Forward,
        Backward,
        Left,
        Right,
        Attack,
		/// <summary>
		/// RequestCommonMotion treats motion numbers from 7 upward as changed-form motions.
		/// </summary>
		Change = 7 // 7からは変身モーションになる
    }
}

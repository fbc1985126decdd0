namespace Btl.BulletCtrl {
/// <summary>
/// 弾道の種類ごとの性質.
/// </summary>
public static class BulletTypeHelper
{
	/// <summary>軌道補正 (ターゲットへの追尾) を行う弾道か.</summary>
	public static bool hasCorrectState(BulletBase.Type type)
	{
		return type == BulletBase.Type.Homing || type == BulletBase.Type.VHoming;
	}

	/// <summary>横方向にしかターゲットに向かない V 字弾道か.</summary>
	public static bool hasVHoming(BulletBase.Type type)
	{
		return type == BulletBase.Type.VHoming;
	}

	/// <summary>
	/// 発射の向きをターゲット (偏差) に合わせる弾道か. 配置型, 衛星型と目標位置に飛ぶ弾道は自前で決める.
	/// </summary>
	public static bool isEnableAdjustForwardToTarget(BulletBase.Type type)
	{
		switch (type) {
		case BulletBase.Type.Fixed:
		case BulletBase.Type.Satellite:
		case BulletBase.Type.GhostTarget:
		case BulletBase.Type.GhostTargetV2:
			return false;
		}
		return true;
	}
}
}

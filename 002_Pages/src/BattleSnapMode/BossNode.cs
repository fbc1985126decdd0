using System;
using UnityEngine;


namespace BattleSnapMode
{
	/// <summary>
	/// A large boss body; hidden while the snap-mode camera is inside it, shown again on Dispose.
	/// </summary>
	public sealed class BossNode : IDisposable
	{
		//定数
		private const float HIDE_RADIUS = 3f;

		//状態
		private EnemyBase	enemy_;
		private bool		hidden_;


		//メソッド
		public BossNode(EnemyBase enemy)
		{
			enemy_ = enemy;
		}

		public void update(Camera cam, Transform camTrans, Vector3 centerPos)
		{
			if( enemy_ == null ) {
				return;
			}
			bool hide = (camTrans.position - enemy_.transform.position).sqrMagnitude < HIDE_RADIUS * HIDE_RADIUS;
			if( hide != hidden_ ) {
				hidden_ = hide;
				enemy_.setRendererEnabled(!hide);
			}
		}

		public void Dispose()
		{
			if( enemy_ != null && hidden_ ) {
				enemy_.setRendererEnabled(true);
			}
			enemy_ = null;
			hidden_ = false;
		}
	}
}

using System;
using UnityEngine;
using Common.Avatar;


namespace BattleSnapMode
{
	/// <summary>
	/// A player unit's avatar seen by the snap-mode camera; tells whether its hip square is in view.
	/// </summary>
	public sealed class Avatar : IDisposable
	{
		//状態
		private PantyGuard		guard_;

		//プロパティ
		public bool IsPantyVis { get; private set; }
		public PantyGuard.PantySquare CurPantySq { get { return guard_.CurPantySq; } }


		//メソッド
		public Avatar(AliceAvatarProvider provider)
		{
			guard_ = new PantyGuard(provider);
		}

		public void update(Camera cam, Transform camTrans, Vector3 centerPos)
		{
			if( guard_ == null ) {
				return;
			}
			guard_.refreshHipTrans();
			IsPantyVis = guard_.isPantyVis(cam, camTrans);
		}

		public void Dispose()
		{
			guard_ = null;
			IsPantyVis = false;
		}
	}
}

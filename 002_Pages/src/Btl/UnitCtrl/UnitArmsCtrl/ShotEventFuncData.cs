/*
 * Bundles the firing unit, the shot event and an optional source bullet with a fresh ShotTiming
 * that the shot coroutines wait on.
 */
using Btl.UnitCtrl.UnitArmsCtrl;

namespace Btl.UnitCtrl.UnitArmsCtrl {
	public sealed class ShotEventFuncData {
		public UnitBase parent = null;
		public ShotEvents.ShotEvent evt = null;
		public BulletBase bullet = null;
		public ShotTiming shotTiming = default;

		public ShotEventFuncData( UnitBase parent, ShotEvents.ShotEvent evt, BulletBase bullet ) {
			this.parent = parent;
			this.evt = evt;
			this.bullet = bullet;
			shotTiming = ShotTiming.create();
		}
	}
}

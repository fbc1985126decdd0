/*
 * Manages pooled lock-on UI. setup starts one async prefab load per Kind, and create takes a
 * cursor from that kind's pool or instantiates the prefab. Each cursor's stop callback returns it
 * through onStopped to the pool. Update, skipped while paused, stops cursors whose target unit is
 * gone or dead, keeps the rest positioned or parked off screen, advances the gauges and moves the
 * V medium cursor. A gauge is a timer tied to a cursor whose onFinish reports whether the target
 * broke first. onRemove stops everything and destroys the pooled objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace BattleUI.Lock {
	/// <summary>
	/// ロックオン関連UIの管理（メイン・サブ・ロック可能・弱点カーソル、チャンス／リミットゲージ、Vメディウム）
	/// </summary>
	public class UILockCtrl : MonoBehaviourEx {
		/// <summary>
		/// Kind is also the index into prefabNames_g, prefabs_, pools_ and actives_, so a new kind
		/// needs a name at the same position in prefabNames_g.
		/// </summary>
		private enum Kind { Main, Sub, Enable, Weak, ChanceGauge, LimitGauge, VMedium, Max }

		// プレハブ名（Kind の順）
		private static readonly string[] prefabNames_g = {
			"UIMainLock", "UISubLock", "UIEnableLock", "UIWeakLock", "UIChanceGauge", "UILimitGauge", "UIVMediumLock",
		};

		/// <summary>
		/// time is the full duration in seconds and elapsed the seconds counted so far; onFinish
		/// may be null.
		/// </summary>
		private class Gauge {
			public UILockBase cursor;
			public float time;
			public float elapsed;
			public Action<bool> onFinish;
		}

		private static readonly int anhGauge_g = Animator.StringToHash("Gauge");
		private static readonly int anhDestructible_g = Animator.StringToHash("IsDestructible");

		private readonly UILockBase[] prefabs_ = new UILockBase[(int)Kind.Max];
		private readonly List<UILockBase>[] pools_ = Enumerable.Range(0, (int)Kind.Max).Select(_ => new List<UILockBase>()).ToArray();
		private readonly List<UILockBase>[] actives_ = Enumerable.Range(0, (int)Kind.Max).Select(_ => new List<UILockBase>()).ToArray();
		private readonly List<Gauge> gauges_ = new List<Gauge>();
		private VMediumCtrl vMedium_;
		private Transform root_;
		/// <summary>
		/// -1 means setup has not run. setup sets this to the number of prefabs, and each load
		/// result or error decrements it, so 0 means every request has finished, whether or not it
		/// succeeded.
		/// </summary>
		private int loadCount_ = -1;
		private readonly CompositeDisposable loadDisp_ = new CompositeDisposable();

		/// <summary>
		/// カーソルのプレハブ読み込み。root は生成先
		/// </summary>
		public void setup(RectTransform root) {
			root_ = root != null ? (Transform)root : transform;
			// A second setup only updates the root and starts no new loads.
			if (0 <= loadCount_) {
				return;
			}
			loadCount_ = prefabNames_g.Length;
			for (int ii = 0; ii < prefabNames_g.Length; ++ii) {
				// Copied into a local so each callback stores its prefab at its own index instead
				// of sharing the loop variable.
				var kind = ii;
				loadDisp_.Add(SceneResources.loadAsync<GameObject>(prefabNames_g[ii]).Subscribe(r => {
					// A missing asset leaves a null prefab, and create then returns null for that
					// kind until a pooled cursor exists.
					prefabs_[kind] = null != r ? r.GetComponent<UILockBase>() : null;
					--loadCount_;
				}, _ => --loadCount_));
			}
		}

		public bool isLoadRequestComplete() {
			return 0 == loadCount_;
		}

		public void createMainLockCursor(UnitBase owner, BattleUnit.TargetBase target, bool isDestructibleSign) {
			// メインカーソルは常に一つ
			resetMainLockCursor();
			var cursor = create(Kind.Main, owner, target);
			if (null == cursor) {
				return;
			}
			var anim = cursor.GetComponent<Animator>();
			if (null != anim) {
				anim.SetBool(anhDestructible_g, isDestructibleSign);
			}
			cursor.GetComponentInChildren<Main.AmmoGauge>()?.reset();
		}

		public void resetMainLockCursor() {
			stopAll(Kind.Main);
		}

		public void createSubLockCursor(UnitBase owner, BattleUnit.TargetBase target) {
			// At most one sub cursor per target; a repeat request for the same target is ignored.
			if (null != find(Kind.Sub, target)) {
				return;
			}
			create(Kind.Sub, owner, target);
		}

		public void createEnableLockCursor(BattleUnit.TargetBase target) {
			if (null != find(Kind.Enable, target)) {
				return;
			}
			create(Kind.Enable, null, target);
		}

		public void createEnableLockCursor(List<BattleUnit.TargetBase> targets) {
			for (int ii = 0; ii < targets.Count; ++ii) {
				createEnableLockCursor(targets[ii]);
			}
		}

		public void createWeakLockCursor(BattleUnit.TargetBase target) {
			if (null != find(Kind.Weak, target)) {
				return;
			}
			create(Kind.Weak, null, target);
		}

		public void stopWeakLockCursor(BattleUnit.TargetBase target) {
			find(Kind.Weak, target)?.stop();
		}

		/// <summary>
		/// チャンスゲージ：time 秒で減り切って消える
		/// </summary>
		public void createChanceGauge(BattleUnit.TargetBase target, float time) {
			// No callback is attached, so a chance gauge that runs out or loses its target ends
			// silently.
			createGauge(Kind.ChanceGauge, target, time, null);
		}

		/// <summary>
		/// リミットゲージ：time 秒で満ちる。その前に部位が撃破されれば onFinish(true)、満ちれば onFinish(false)
		/// </summary>
		public void createLimitGauge(BattleUnit.TargetBase target, float time, float chargeHitPoint, bool isRestart, Action<bool> onFinish) {
			createGauge(Kind.LimitGauge, target, time, onFinish);
		}

		/// <summary>
		/// Vメディウムの位置にカーソルを出す
		/// </summary>
		public void createVMedium(VMediumCtrl vMedium) {
			// Any previous V medium cursor is stopped first, so at most one exists; passing null
			// only clears it.
			stopAll(Kind.VMedium);
			vMedium_ = vMedium;
			if (null != vMedium) {
				create(Kind.VMedium, null, null);
			}
		}

		public void onRemove() {
			// stopAll moves active cursors back into the pools, so destroying the pools destroys
			// them too and leaves actives_ empty.
			for (int kind = 0; kind < (int)Kind.Max; ++kind) {
				stopAll((Kind)kind);
				foreach (var cursor in pools_[kind]) {
					if (null != cursor) {
						Destroy(cursor.gameObject);
					}
				}
				pools_[kind].Clear();
			}
			gauges_.Clear();
			vMedium_ = null;
		}

		private void createGauge(Kind kind, BattleUnit.TargetBase target, float time, Action<bool> onFinish) {
			var cursor = create(kind, null, target);
			if (null == cursor) {
				// Without a cursor the gauge could never finish, so the callback fires at once
				// with false, as if the time had run out.
				onFinish?.Invoke(false);
				return;
			}
			gauges_.Add(new Gauge() { cursor = cursor, time = time, onFinish = onFinish });
		}

		private UILockBase find(Kind kind, BattleUnit.TargetBase target) {
			return actives_[(int)kind].FirstOrDefault(a => a.Target == target);
		}

		private void stopAll(Kind kind) {
			// Iterates a copy because each stop calls onStopped, which removes the cursor from
			// this list.
			foreach (var cursor in actives_[(int)kind].ToArray()) {
				cursor.stop();
			}
		}

		private UILockBase create(Kind kind, UnitBase owner, BattleUnit.TargetBase target) {
			var pool = pools_[(int)kind];
			UILockBase cursor;
			if (0 < pool.Count) {
				// Taking from the end of the pool avoids shifting the other entries.
				cursor = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
			} else {
				var prefab = prefabs_[(int)kind];
				if (null == prefab) {
					return null;
				}
				cursor = Instantiate(prefab, root_ ?? transform, false);
				// The stop callback is bound once, at creation, with its kind; pooled cursors keep
				// it across reuse.
				cursor.setup(c => onStopped(kind, c));
			}
			actives_[(int)kind].Add(cursor);
			cursor.gameObject.SetActive(true);
			cursor.play(owner, target);
			return cursor;
		}

		private void onStopped(Kind kind, UILockBase cursor) {
			actives_[(int)kind].Remove(cursor);
			gauges_.RemoveAll(a => a.cursor == cursor);
			// Keeps a double stop from putting the same cursor into the pool twice.
			if (!pools_[(int)kind].Contains(cursor)) {
				pools_[(int)kind].Add(cursor);
			}
		}

		private void Update() {
			// A pause freezes everything here, including gauge time.
			if (null == BattleUICtrl.Instance || Common.AppTime.Instance.IsPause) {
				return;
			}
			var visible = BattleUICtrl.Instance.IsVisible;
			// UIEnableLock は自身で更新する
			foreach (var kind in new[] { Kind.Main, Kind.Sub, Kind.Weak, Kind.ChanceGauge, Kind.LimitGauge }) {
				foreach (var cursor in actives_[(int)kind].ToArray()) {
					var unit = cursor.Target?.parentUnit;
					if (null == unit || !unit.isAlive) {
						finishGauge(cursor, true);
						cursor.stop();
						continue;
					}
					if (visible && !cursor.Target.isHide) {
						cursor.updatePosition();
					} else {
						// Hidden UI or a hidden target parks the cursor off screen without
						// deactivating it, so it returns without being recreated.
						cursor.rectTransform.localPosition = UILockBase.outScreenPos_g;
					}
				}
			}
			foreach (var cursor in actives_[(int)Kind.Main]) {
				cursor.GetComponentInChildren<Main.AmmoGauge>()?.update(cursor.Owner);
			}
			updateGauges(Time.deltaTime);
			updateVMedium();
		}

		private void updateGauges(float dt) {
			// Iterates a copy because finishing a gauge removes it from gauges_, both directly and
			// through stop.
			foreach (var gauge in gauges_.ToArray()) {
				gauge.elapsed += dt;
				// Progress from 0 to 1: a 4-second gauge after 1 second gives 0.25, and a time of
				// 0 or less completes on the first update.
				var rate = 0f < gauge.time ? Mathf.Clamp01(gauge.elapsed / gauge.time) : 1f;
				var anim = gauge.cursor.GetComponent<Animator>();
				if (null != anim) {
					anim.SetFloat(anhGauge_g, rate);
				}
				if (1f <= rate) {
					// finishGauge must run before stop, because stop's callback removes the gauge
					// from gauges_ and the onFinish call would be lost.
					finishGauge(gauge.cursor, false);
					gauge.cursor.stop();
				}
			}
		}

		/// <summary>
		/// The gauge is removed before onFinish runs, so the callback fires once even if it creates
		/// or stops cursors.
		/// </summary>
		private void finishGauge(UILockBase cursor, bool isBreaked) {
			var gauge = gauges_.FirstOrDefault(a => a.cursor == cursor);
			if (null == gauge) {
				return;
			}
			gauges_.Remove(gauge);
			gauge.onFinish?.Invoke(isBreaked);
		}

		private void updateVMedium() {
			var cursors = actives_[(int)Kind.VMedium];
			if (0 == cursors.Count || null == vMedium_) {
				return;
			}
			var pos = BattleUICtrl.worldToCanvas(vMedium_.pos);
			foreach (var cursor in cursors) {
				// All V medium cursors share one canvas position and are parked off screen while
				// the V medium is outside the camera.
				cursor.rectTransform.localPosition = vMedium_.isInnerCamera ? new Vector3(pos.x, pos.y, 0f) : UILockBase.outScreenPos_g;
			}
		}

		private void OnDestroy() {
			loadDisp_.Dispose();
		}
	}
}

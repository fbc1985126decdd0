/*
 * Shows one enemy's HP gauge and resistance icons. set clears the previous enemy, binds the new
 * one, adds one icon per resistance entry and fills the gauge with the current HP ratio. update
 * keeps the gauge in sync while a target is bound. clear disposes every icon handle, and the
 * resistance label is shown only while the icon control reports icons.
 */
using UnityEngine;

namespace BattleUI {
	/// <summary>
	/// 敵のステータス（HPゲージと抵抗アイコン）
	/// </summary>
	public class EnemyStatus : MonoBehaviourEx {
		/// <summary>
		/// HPゲージ
		/// </summary>
		[SerializeField]
		protected BarAnimBase hpBar_ = null;

		/// <summary>
		/// 抵抗アイコン
		/// </summary>
		[SerializeField]
		protected UIStatusIconCtrl resistCtrl_ = null;

		/// <summary>
		/// 抵抗テキスト
		/// </summary>
		[SerializeField]
		protected GameObject resistText_ = null;

		protected EnemyBase target_ = null;

		protected UIStatusIconCtrl.Handle[] resistIcons_ = null;

		/// <summary>
		/// 設定
		/// </summary>
		public virtual void set(EnemyBase enemy) {
			clear();
			target_ = enemy;
			setResist(enemy);
			// set dereferences enemy directly, so unlike setResist it requires a non-null enemy.
			setHp(enemy.UnitBase.getHitPointRatio());
		}

		/// <summary>
		/// 更新
		/// </summary>
		public virtual void update() {
			if (target_ == null || target_.UnitBase == null) {
				return;
			}
			// A dead target forces the gauge to 0 instead of reading its ratio.
			setHp(target_.UnitBase.isAlive ? target_.UnitBase.getHitPointRatio() : 0f);
		}

		/// <summary>
		/// 対象と抵抗アイコンを外す
		/// </summary>
		public void clear() {
			if (resistIcons_ != null) {
				foreach (var handle in resistIcons_) {
					handle?.Dispose();
				}
				resistIcons_ = null;
			}
			target_ = null;
			// Re-evaluated after the handles are disposed, so the label hides once the icon
			// control reports no icons.
			setResistText();
		}

		/// <summary>
		/// 抵抗アイコンを設定する
		/// </summary>
		protected virtual void setResist(EnemyBase enemy) {
			if (enemy == null || enemy.enemyParams.registIcons == null) {
				return;
			}
			string[] iconAry = enemy.enemyParams.registIcons;
			// One handle per name, in the same order; the array is replaced, so earlier handles
			// must be disposed first, which set does through clear.
			resistIcons_ = new UIStatusIconCtrl.Handle[iconAry.Length];
			for (int idx = 0; idx < iconAry.Length; ++idx) {
				resistIcons_[idx] = resistCtrl_.add(iconAry[idx]);
			}
			setResistText();
		}

		/// <summary>
		/// 抵抗アイコンがある時だけ抵抗テキストを出す
		/// </summary>
		protected void setResistText() {
			if (resistText_ != null) {
				resistText_.SetActive(resistCtrl_ != null && resistCtrl_.Count > 0);
			}
		}

		/// <summary>
		/// HPを設定する
		/// </summary>
		protected virtual void setHp(float ratio) {
			if (hpBar_ != null) {
				hpBar_.setRatio(ratio);
			}
		}
	}
}

using UnityEngine;

namespace BattleUI {
	/// <summary>
	/// HP拡張の１目盛り
	/// </summary>
	public class BossHpEx : MonoBehaviour {
		/// <summary>
		/// Prefab reference; setActive dereferences it without a null check, so it must be
		/// assigned.
		/// </summary>
		[SerializeField]
		private GameObject img_ = null;

		/// <summary>
		/// アクティブ状態を設定する
		/// </summary>
		public void setActive(bool isActive) {
			img_.SetActive(isActive);
		}
	}
}

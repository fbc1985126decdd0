/*
 * Inspector settings for each editable UI: a message id and the scale range that Body clamps saved
 * scales to, by default from 0.5 to 3.
 */
using UnityEngine;

namespace BattleUI.Builder {
	public class EditParam : MonoBehaviourEx {
		/// <summary>
		/// メッセージID
		/// </summary>
		[SerializeField]
		string msgId_ = string.Empty;
		public string MsgId { get { return this.msgId_; } }

		/// <summary>
		/// 最小スケール
		/// </summary>
		[SerializeField]
		private float minScale_ = 0.5f;
		public float MinScale { get { return this.minScale_; } }

		/// <summary>
		/// 最大スケール
		/// </summary>
		[SerializeField]
		private float maxScale_ = 3.0f;
		public float MaxScale { get { return this.maxScale_; } }
	}
}

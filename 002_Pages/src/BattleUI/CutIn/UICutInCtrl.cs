/*
 * Forwards setup and cut-out calls to its assigned cut-ins. reload clears only UIMessage
 * instances, while forceCutOut ends all of them and skips empty slots.
 */
using UnityEngine;

namespace BattleUI.CutIn
{
	/// <summary>
	/// バトルのカットイン（メッセージ・予兆・キューブ入手）をまとめる
	/// </summary>
	public class UICutInCtrl : MonoBehaviourEx
	{
		[SerializeField]
		UICutInBase[] cutIns_ = new UICutInBase[0];

		public void setup()
		{
			foreach (var cutIn in cutIns_) {
				cutIn.setup();
			}
		}

		/// <summary>
		/// プレイヤー変更時：前のプレイヤー向けに残っている表示を消す
		/// </summary>
		public void reload()
		{
			foreach (var cutIn in cutIns_) {
				if (cutIn is UIMessage) {
					cutIn.cutOut();
				}
			}
		}

		public void forceCutOut()
		{
			foreach (var cutIn in cutIns_) {
				if (cutIn != null) {
					cutIn.cutOut();
				}
			}
		}
	}
}

/*
 * Looks up the combination's name and description ids in the effect table and resolves them to
 * text through the message table. It then plays a freshly loaded cut-in that shows that text.
 */
using UnityEngine;

namespace BattleUI.CutIn
{
	/// <summary>
	/// パーティーのコンビネーション効果の名前と説明を出すカットイン
	/// </summary>
	public class UICombinationEffect : UICutInBase
	{
		[SerializeField]
		UI.UITextEx name_ = null;

		[SerializeField]
		UI.UITextEx desc_ = null;

		public static void play(uint combinationId)
		{
			var table = Singleton<Player_Combination_EffectTableAccessor>.Instance;
			var messages = Singleton<MessageTableAccessor>.Instance;
			var name = messages.getJp(table.getName(combinationId));
			var desc = messages.getJp(table.getDesc(combinationId));
			loadAndPlay<UICombinationEffect>("UICombinationEffect", effect => {
				effect.name_.text = name;
				effect.desc_.text = desc;
			});
		}
	}
}

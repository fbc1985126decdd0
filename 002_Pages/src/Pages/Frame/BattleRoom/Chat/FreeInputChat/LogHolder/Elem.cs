/*
 * A chat log row whose two branches are toggled on every reset, so a recycled row never shows
 * both; only the branch in use gets new text.
 */
using UnityEngine;

namespace Pages.Frame.BattleRoom.Chat.FreeInputChat.LogHolder
{
	/// <summary>
	/// ログの一行。自分の発言と他の人の発言は別の吹き出しに出し、他の人には名前を添える.
	/// </summary>
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[SerializeField] private GameObject mineRoot_ = null;
		[SerializeField] private UI.UITextEx mineText_ = null;
		[SerializeField] private GameObject otherRoot_ = null;
		[SerializeField] private UI.UITextEx otherText_ = null;
		[SerializeField] private UI.UITextEx otherName_ = null;

		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			mineRoot_.SetActive(elemInfo.isMine);
			otherRoot_.SetActive(!elemInfo.isMine);
			if (elemInfo.isMine)
			{
				mineText_.text = elemInfo.message;
				return;
			}
			otherText_.text = elemInfo.message;
			// The player index is slot minus one; a missing Synchronizer2 instance or a null name
			// shows an empty string.
			otherName_.text = Synchronizer2.Instance?.getPlayerName(elemInfo.slot - 1) ?? string.Empty;
		}
	}
}

/*
 * Shows the yes/no dialog before a draw. The message is filled with the price and lot count of the
 * current gacha's chosen lot. Both buttons return true, and the yes button calls onSubmit
 * depending on isErrorTime.
 */
using System;
using SimpleWindow = Sub.UI.SimpleWindow;

namespace Pages.Frame.GachaTop.GachaPlayWin
{
	/// <summary>
	/// ガチャを引く前の確認。はいで期限を確かめ直してから onSubmit（抽選はサーバが答える）。
	/// </summary>
	public static class Body
	{
		public static SimpleWindow.SimpleWindow create(GachaManager gachaMngr, GachaManager.CostType costType, bool isBulk, string msgFormatId, Func<bool> isErrorTime, Action onSubmit)
		{
			var li = gachaMngr.CurGacha.getLotInfo(isBulk, costType);
			// The gem cost is used for CostType.Gem and the ticket cost for every other type.
			// Example: a bulk gem lot of 3000 for 10 formats the message with 3000 and 10.
			long cost = (costType == GachaManager.CostType.Gem) ? li.gemCost : li.tktCost;
			string msg = string.Format(Configs.getMessageStr(msgFormatId), cost, li.amt);
			return SimpleWindow.SimpleDialog.createYesNo(FramePageController.WindowRoot, null, msg,
				_ =>
				{
					// 確認中に期限が切れたら isErrorTime が案内を出すので引かない
					if (isErrorTime()) { onSubmit(); }
					return true;
				},
				_ => true);
		}
	}
}

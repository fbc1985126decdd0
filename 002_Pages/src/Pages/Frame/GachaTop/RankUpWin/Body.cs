/*
 * Opens an OK dialog titled with the entry's name message, showing "Lv src → Lv dst". Pressing OK
 * calls onClose and lets the dialog close.
 */
using System;
using SimpleWindow = Sub.UI.SimpleWindow;

namespace Pages.Frame.GachaTop.RankUpWin
{
	/// <summary>
	/// 抽選でガチャランクが上がった知らせ。閉じたら onClose。
	/// </summary>
	public static class Body
	{
		public static SimpleWindow.SimpleWindow create(TexClusterForImage.ManagerRoot texMngr, GachaManager.EntryInfo srcEntry, GachaManager.GachaInfo curGacha, int srcLv, int dstLv, Action onClose)
		{
			return SimpleWindow.SimpleDialog.createOk(FramePageController.WindowRoot,
				Configs.getMessageStr(srcEntry.Name),
				string.Format("Lv {0} → Lv {1}", srcLv, dstLv),
				_ => { onClose(); return true; });
		}
	}
}

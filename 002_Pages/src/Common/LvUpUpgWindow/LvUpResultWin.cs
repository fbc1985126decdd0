/*
 * Builds an OK dialog from the title message and a line showing the level before and after.
 */
using System;
using UnityEngine;
using SimpleWindow = Sub.UI.SimpleWindow;

namespace Common.LvUpUpgWindow
{
	/// <summary>
	/// 強化・進化・継承の結果：Lv の前後と添え書き。進化へ進めるなら閉じたあと toRemodel。
	/// </summary>
	public static class LvUpResultWin
	{
		public static SimpleWindow.SimpleWindow create(TexClusterForImage.ManagerRoot texMngr, UserData.BaseWithLvData data, long srcRes, int srcLv, int srcQuality, uint[] srcPsvSkills,
			RectTransform parent, string ttlMsgId, string subMsgId = null, bool isToRemodel = false, Action toRemodel = null, Action finishCallback = null)
		{
			// For example, srcLv 5 and a new Lv of 8 give "Lv 5 → 8", with the sub message on a
			// second line when one is given.
			string desc = string.Format("Lv {0} → {1}", srcLv, data.LvData.Lv);
			if (!string.IsNullOrEmpty(subMsgId)) { desc += "\n" + Configs.getMessageStr(subMsgId); }
			return SimpleWindow.SimpleDialog.createOk(parent, Configs.getMessageStr(ttlMsgId), desc, _ =>
			{
				if (finishCallback != null) { finishCallback(); }
				// finishCallback runs first; toRemodel runs only when isToRemodel is set and a
				// callback was given.
				if (isToRemodel && toRemodel != null) { toRemodel(); }
				return true;
			});
		}
	}
}

using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// 進化ツリー: one name line for each released evolution id of the info.
	public sealed class EvoTree : DetailCompenent
	{
		[SerializeField] private UITextEx names_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			var cata = Singleton<CatalogTableAccessor>.InstanceOrNull;
			var lines = new string[elemInfo.ids.Length];
			for (int i = 0; i < lines.Length; ++i)
				lines[i] = Configs.getMessageStr(cata.get(elemInfo.ids[i]).getName());
			names_.text = string.Join("\n", lines);
		}
	}
}

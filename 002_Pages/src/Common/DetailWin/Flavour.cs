using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// フレーバーテキスト: the info's uid is the catalog id.
	public sealed class Flavour : DetailCompenent
	{
		[SerializeField] private UITextEx text_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			text_.text = Configs.getMessageStr(Singleton<CatalogTableAccessor>.InstanceOrNull.get(elemInfo.uid).getDesc());
		}
	}
}

using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// メモカ枠: the info's uid is the memoca set in the slot, 0 for an empty slot.
	public sealed class CustomInfo : DetailCompenent
	{
		[SerializeField] private UITextEx name_ = null;
		[SerializeField] private UITextEx desc_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			if (elemInfo.uid == 0) {
				name_.text = string.Empty;
				desc_.text = string.Empty;
				return;
			}
			var tbl = Singleton<MemocaTableAccessor>.Instance;
			name_.text = Configs.getMessageStr(tbl.getName(elemInfo.uid));
			desc_.text = Configs.getMessageStr(tbl.getDesc(elemInfo.uid));
		}
	}
}

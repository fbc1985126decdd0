/*
 * A party page that redraws its member slots and the supporter slot on every update. It uses the
 * units bound at reset and the holder's supporter and target attribute, and it pauses while the
 * holder is editing.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.PartyHolder
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// One party page: each member's level and area advantage mark, and the chosen supporter.
	/// </summary>
	public sealed class Elem : Sub.UI.PagingScrollHolder.ElementBase<ElemInfo>
	{
		[Serializable]
		private sealed class Slot
		{
			public GameObject root = null;
			public UI.NumericText.Root lv = null;
			public GameObject advnMark = null;

			public void show(UserData.Unit unit, EnemyparameterTableAccessor.WeakAttr tgt)
			{
				var has = unit != null && unit.Character != null;
				// A missing unit or character hides the whole slot and leaves its level and mark
				// as they were.
				root.SetActive(has);
				if (!has) return;
				lv.setValue(unit.Character.LvData.Lv);
				if (advnMark != null) advnMark.SetActive(UnitAdvantage.isAdvantage(unit, tgt));
			}
		}

		[SerializeField] private Slot[] slots_ = null;
		[SerializeField] private Slot supporter_ = null;

		private Dictionary<int, UserData.Unit> units_;

		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			units_ = elemInfo.Units;
		}

		public override void update(float dt)
		{
			base.update(dt);
			var h = (ScrollHolder)Parent;
			if (units_ == null || h.NowEditting) return;
			for (var i = 0; i < slots_.Length; ++i) {
				UserData.Unit u;
				// Slot i shows the unit stored under key i; a missing key shows an empty slot.
				slots_[i].show(units_.TryGetValue(i, out u) ? u : null, h.tgtWeakAttr);
			}
			supporter_.show(h.SupporterUnit, h.tgtWeakAttr);
		}
	}
}

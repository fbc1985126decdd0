/*
 * A supporter row filled on reset from its SupportData, where null data stands for the
 * no-supporter option. The advantage mark is refreshed on every update from the holder's target
 * attribute.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.Supporter.Holder
{
	using UnityEngine;

	/// <summary>Supporter row: the player's name and the unit's level, or the "no helper" mark.</summary>
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[SerializeField] private UI.UITextEx name_ = null;
		[SerializeField] private UI.NumericText.Root lv_ = null;
		[SerializeField] private GameObject noneMark_ = null;
		[SerializeField] private GameObject advnMark_ = null;

		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			var d = elemInfo.data;
			noneMark_.SetActive(d == null);
			name_.text = d == null ? string.Empty : d.playerInfo.Name;
			// The empty row passes a null value to the level text.
			lv_.setValue(d == null ? (double?)null : d.Unit.Character.LvData.Lv);
		}

		public override void update(float dt)
		{
			base.update(dt);
			var d = Info?.data;
			var attr = ((ScrollHolder)Parent).tgtWeakAttr;
			// The mark is hidden for the empty row or when the holder has no target attribute.
			if (advnMark_ != null) advnMark_.SetActive(d != null && attr != null && UnitAdvantage.isAdvantage(d.Unit, attr));
		}
	}
}

namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.AdvWin.Holder
{
	using UnityEngine;

	/// <summary>Bonus row: the target's or character's icon (base class) and the bonus text.</summary>
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[SerializeField] private UI.UITextEx text_ = null;

		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			text_.text = elemInfo.text;
		}
	}
}

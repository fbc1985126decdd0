/*
 * A festival episode row that shows the episode's title, number, new mark and lock mark from its
 * ElemInfo. reset binds the info and refresh redraws from it, so refresh can be called again after
 * the episode's state changes.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaScenaList.Holder
{
	using Common.PageLayout.BaseHolders;
	using UI;
	using UnityEngine;

	/// <summary>祭のエピソードの要素: title, its number, and the new and locked marks.</summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaScenaList/Holder/Elem")]
	public sealed class Elem
		: Elem<ElemInfo>
	{
		[SerializeField] private UITextEx title_ = null;
		[SerializeField] private UITextEx indexLbl_ = null;
		[SerializeField] private GameObject newMark_ = null;
		[SerializeField] private GameObject lockMark_ = null;

		public override void reset(
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent,
			ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			refresh();
		}

		/// <summary>Shows the marks as the episode's state is now.</summary>
		public void refresh()
		{
			var info = this.Info;
			if (info == null) { return; }
			this.title_.text = info.title;
			// A prologue shows no number; every other episode shows its index as two digits, for
			// example 3 as "03".
			this.indexLbl_.text = info.scena.isProlog ? string.Empty : info.index.ToString("00");
			this.newMark_.SetActive(info.scena.IsNew);
			this.lockMark_.SetActive(!info.scena.IsOpen);
		}
	}
}

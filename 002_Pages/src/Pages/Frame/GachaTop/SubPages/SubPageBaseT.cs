/*
 * A GachaTop sub page that publishes its HeaderElemInfo to the root header on each update while it
 * is the current sub page.
 */
namespace Pages.Frame.GachaTop.SubPages
{
	/// <summary>
	/// GachaTop のサブページ。表示中はルートのヘッダへ HeaderElemInfo を出す。
	/// </summary>
	public abstract class SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult> : Common.PageLayout.SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult>
		where Page : Common.PageLayout.SubPageBase
		where StaticPrm : Common.PageLayout.SubPageBase.StaticParametersCore, new()
	{
		private GachaManager.EntryInfo lastHeaderElemInfo_;

		/// <summary>ヘッダに出す項目（null なら出さない）</summary>
		protected virtual GachaManager.EntryInfo HeaderElemInfo { get { return null; } }

		protected SubPageRoot Parent { get { return (SubPageRoot)parent_; } }

		protected override bool update(float dt)
		{
			// ヘッダは今のサブページのもの
			var info = HeaderElemInfo;
			// The header is written only while this page is current and only when the reference
			// changes. A steady value therefore causes one write, not one per frame, and null is
			// passed on as-is.
			if (Parent.CurrentSubPage == this && !ReferenceEquals(info, lastHeaderElemInfo_))
			{
				lastHeaderElemInfo_ = info;
				Parent.HeaderEntryInfo = info;
			}
			return base.update(dt);
		}
	}
}

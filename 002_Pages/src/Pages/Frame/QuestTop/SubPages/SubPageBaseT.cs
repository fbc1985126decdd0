namespace Pages.Frame.QuestTop.SubPages
{
	/// <summary>
	/// QuestTop のサブページ。ルートへヘッダ（COPView）の内容と物語背景を出すかを伝える。
	/// </summary>
	public abstract class SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult> : Common.PageLayout.SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult>, ISubPageBase
		where Page : Common.PageLayout.SubPageBase
		where StaticPrm : Common.PageLayout.SubPageBase.StaticParametersCore, new()
	{
		public virtual COPView.Root.Info COPVInfo { get { return default(COPView.Root.Info); } }

		public virtual bool VisStoryBG { get { return true; } }

		public SubPageRoot Parent { get { return (SubPageRoot)parent_; } }
	}
}

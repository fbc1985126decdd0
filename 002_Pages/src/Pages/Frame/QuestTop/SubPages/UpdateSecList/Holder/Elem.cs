namespace Pages.Frame.QuestTop.SubPages.UpdateSecList.Holder
{
	using Common.PageLayout.BaseHolders;
	using UI;
	using UnityEngine;

	/// <summary>
	/// マルチの話一覧の要素: title, description, play status mark and the not-started notice.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/UpdateSecList/Holder/Elem")]
	public sealed class Elem
		: Elem<ElemInfo>
	{
		[SerializeField] private UITextEx title_ = null;
		[SerializeField] private UITextEx desc_ = null;
		/// <summary>One object a play status, New to PriorNotice.</summary>
		[SerializeField] private GameObject[] playStatusRoot_ = null;
		[SerializeField] private GameObject notStart_ = null;

		public override void reset(
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent,
			ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			this.title_.text = elemInfo.title;
			this.desc_.text = elemInfo.desc;
			for (var i = 0; i < this.playStatusRoot_.Length; ++i) {
				this.playStatusRoot_[i].SetActive(i == (int)elemInfo.playStatus);
			}
			this.notStart_.SetActive(elemInfo.IsNotStart);
		}
	}
}

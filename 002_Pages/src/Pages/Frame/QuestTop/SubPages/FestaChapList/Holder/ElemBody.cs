namespace Pages.Frame.QuestTop.SubPages.FestaChapList.Holder
{
	using UnityEngine;

	/// <summary>
	/// 章要素の見た目: banner, its label, the play status mark and the not-started notice. Shared
	/// by the chapter lists.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaChapList/Holder/ElemBody")]
	public sealed class ElemBody : MonoBehaviourEx
	{
		[SerializeField] private TexClusterForImage.ImageWithTexCluster banner_ = null;
		[SerializeField] private UI.UITextEx bannerLbl_ = null;
		/// <summary>One object a play status, from New to PriorNotice; Lock shows none.</summary>
		[SerializeField] private GameObject[] playStatusRoot_ = null;
		[SerializeField] private GameObject notStart_ = null;
		[SerializeField] private UI.UITextEx startAt_ = null;
		[SerializeField] private GameObject multiMark_ = null;

		private ElemInfoBase info_;

		public void firstInitialize(TexClusterForImage.ManagerRoot texClusterManager)
		{
			banner_.setup(texClusterManager);
		}

		public void reset(ElemInfoBase info)
		{
			info_ = info;
			bannerLbl_.gameObject.SetActive(!string.IsNullOrEmpty(info.bannerLabel));
			bannerLbl_.text = info.bannerLabel ?? string.Empty;
			for (var i = 0; i < playStatusRoot_.Length; ++i) {
				playStatusRoot_[i].SetActive(i == (int)info.playStatus);
			}
			notStart_.SetActive(info.IsNotStart);
			startAt_.text = info.startAt > 0 ? Timer.Statics.uts2JPTime(info.startAt).ToString("M/d HH:mm") : string.Empty;
			multiMark_.SetActive(info.isMulti);
		}

		public void setVisibleImage(bool visible)
		{
			if (visible && info_ != null) {
				banner_.load(info_.SpriteName, info_.SpriteABName);
			} else {
				banner_.forceRelease();
			}
		}
	}
}

using UnityEngine;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.LeftUI
{
	/// <summary>
	/// Buttons on the map's left edge: the festival button with its unread count (not during a
	/// march) and the news button, shown only when the server names a news entry to show.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/LeftUI/Body")]
	public sealed class Body : MonoBehaviourEx
	{
		[SerializeField] private FestaBtn.Handle festaBtn_ = null;
		[SerializeField] private UIButtonEx newsBtn_ = null;

		public void setup(TexClusterForImage.ManagerRoot texMngr, int festaUnreadCnt, bool isMarch, uint mapId, string newsId)
		{
			festaBtn_.gameObject.SetActive(!isMarch);
			if (!isMarch) { festaBtn_.setup(texMngr, festaUnreadCnt); }

			newsBtn_.gameObject.SetActive(!string.IsNullOrEmpty(newsId));
			newsBtn_.onClick.RemoveAllListeners();
			newsBtn_.onClick.AddListener(() => WebView.Manager.create("web/news?news_id=" + newsId, null));
		}
	}
}

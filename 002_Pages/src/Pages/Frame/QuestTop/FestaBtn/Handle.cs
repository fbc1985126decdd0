namespace Pages.Frame.QuestTop.FestaBtn
{
	using UnityEngine;

	/// <summary>
	/// 祭ボタン: its alert mark counts the festival's unread episodes; a tap opens the festival
	/// top of the festival held.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/FestaBtn/Handle")]
	public sealed class Handle : MonoBehaviourEx
	{
		[SerializeField] private UI.UIButtonEx btn_ = null;
		[SerializeField] private Common.MiniAlertMark.Handler alMk_ = null;

		public void setup(TexClusterForImage.ManagerRoot texManager, int unreadCnt)
		{
			alMk_.setup(Common.MiniAlertMark.Body.Mode.AlertMark);
			alMk_.Body.amount = unreadCnt;
			// The festival the home top reported (the page looks it up by id), else the one shown last.
			btn_.onClick.AddListener(() => {
				var fes = UserStatus.Instance.festa.data;
				FramePageController.transFestaPage(fes == null ? 0 : StrId.cnv(fes.FestaId));
			});
		}
	}
}

/*
 * Opens a reward detail popup for one id, showing a title, the catalog icon, the name, the
 * description and an amount line. create builds the window and returns it to the caller. The
 * window's creation callback passes the global Game.TexManager into setup.
 */
namespace Common.ItemWin
{
	public sealed class RewardItemDetailWindow : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[UnityEngine.SerializeField] private global::UI.UIButtonEx closeButton_;
		[UnityEngine.SerializeField] private global::UI.UITextEx title_;
		[UnityEngine.SerializeField] private Common.CatalogIcon.AutoHandler icon_;
		[UnityEngine.SerializeField] private global::UI.UITextEx name_;
		[UnityEngine.SerializeField] private global::UI.UITextEx amount_;
		[UnityEngine.SerializeField] private global::UI.UITextEx detail_;

		public static Sub.UI.SimpleWindow.SimpleWindow create(UnityEngine.RectTransform parent, uint uid, string titleId, int amount, System.Action<RewardItemDetailWindow> onClose = null)
		{
			var size = new UnityEngine.Vector2(694f, 578f);
			return Sub.UI.SimpleWindow.SimpleWindow.create(parent, "RewardDetailWindow", size, Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1, Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1, (a) => { a.close(false); }, false, false, (ret) => {
				var this_ = (RewardItemDetailWindow)ret;
				this_.setup(
					titleId,
					Game.TexManager,
					uid, amount,
					onClose);
			});
		}

		private void setup(string titleId, TexClusterForImage.ManagerRoot texManager, uint uid, int amount, System.Action<RewardItemDetailWindow> onClose)
		{
			var ct = Singleton<CatalogTableAccessor>.InstanceOrNull;
			var MT = Singleton<MessageTableAccessor>.InstanceOrNull;

			// titleId is a message key, resolved through the message table in the same way as the
			// catalog name and description below.
			title_.text = MT.getMessage(titleId);

			// アイコン表示
			icon_.setup(texManager);
			icon_.load(uid);
			var line = ct.get(uid);
			name_.text = MT.getMessage(line.getName());
			detail_.text = MT.getMessage(line.getDesc());
			// The amount fills the format slot of the DETAILWIN_MSG_REWARD_AMOUNT message.
			amount_.text = string.Format(MT.getMessage("DETAILWIN_MSG_REWARD_AMOUNT"), amount);

			// onClose, if one was given, receives this window before close is called.
			closeButton_.onClick.AddListener(() => { if (null != onClose) { onClose(this); } close(); });
		}
	}
}

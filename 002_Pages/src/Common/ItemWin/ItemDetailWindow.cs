/*
 * Opens a fixed-size detail window for one catalog id and fills it once the body loads. create
 * passes a load callback that calls setup with the texture manager, the id and the close callback.
 * setup loads the icon, reads the name and description ids from the catalog table, and resolves
 * them through the message table.
 */
namespace Common.ItemWin
{
	/// <summary>
	/// The detail window of a catalog item (resources, presents, tickets and the like): its icon, name and
	/// description; the close button reports to onClose, then closes.
	/// </summary>
	public sealed class ItemDetailWindow : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[UnityEngine.SerializeField] private global::UI.UIButtonEx closeButton_;
		[UnityEngine.SerializeField] private Common.CatalogIcon.AutoHandler icon_;
		[UnityEngine.SerializeField] private global::UI.UITextEx name_;
		[UnityEngine.SerializeField] private global::UI.UITextEx detail_;

		public static void create(UnityEngine.RectTransform parent, TexClusterForImage.ManagerRoot texMngr, uint catId, System.Action<ItemDetailWindow> onClose = null)
		{
			var size = new UnityEngine.Vector2(694f, 578f);
			Sub.UI.SimpleWindow.SimpleWindow.create(parent, "ItemDetailWindow", size, Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1, Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1, (a) => { a.close(false); }, false, false, (ret) => {
				((ItemDetailWindow)ret).setup(texMngr, catId, onClose);
			});
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, uint catId, System.Action<ItemDetailWindow> onClose)
		{
			var MT = Singleton<MessageTableAccessor>.InstanceOrNull;

			// The icon must get its texture manager through setup before load is called.
			icon_.setup(texMngr);
			icon_.load(catId);
			var line = Singleton<CatalogTableAccessor>.Instance.get(catId);
			name_.text = MT.getMessage(line.getName());
			detail_.text = MT.getMessage(line.getDesc());

			// onClose runs before close, so the callback sees the window while it is still open.
			closeButton_.onClick.AddListener(() => { if (null != onClose) { onClose(this); } close(); });
		}
	}
}

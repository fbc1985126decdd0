/*
 * Opens a fixed-size detail popup for one material catalog id, showing its icon, name, description
 * and place list. create looks up the catalog line and builds the window with zoom animations. The
 * window's creation callback then casts the body and calls setup with the id and the line's
 * category.
 */
namespace Common.ItemWin
{
	public sealed class MaterialDetailWindow : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[UnityEngine.SerializeField] private global::UI.UIButtonEx closeButton_;
		[UnityEngine.SerializeField] private Common.CatalogIcon.AutoHandler icon_;
		[UnityEngine.SerializeField] private global::UI.UITextEx name_;
		[UnityEngine.SerializeField] private global::UI.UITextEx detail_;
		[UnityEngine.SerializeField] private global::UI.UITextEx placeList_;

		public static void create(UnityEngine.RectTransform parent, TexClusterForImage.ManagerRoot texMngr, uint id, System.Action<MaterialDetailWindow> onClose = null)
		{
			var cLine = Singleton<CatalogTableAccessor>.Instance.get(id);
			var size = new UnityEngine.Vector2(694f, 578f);
			Sub.UI.SimpleWindow.SimpleWindow.create(parent, "MaterialDetailWindow", size, Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1, Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1, (a) => { a.close(false); }, false, false, (ret) => {
				var this_ = (MaterialDetailWindow)ret;
				this_.setup(texMngr, id, cLine.category, onClose);
			});
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, uint id, CatalogTableAccessor.Category category, System.Action<MaterialDetailWindow> onClose)
		{
			var ct = Singleton<CatalogTableAccessor>.InstanceOrNull;
			var im = Singleton<Item_MaterialTableAccessor>.Instance;
			var MT = Singleton<MessageTableAccessor>.InstanceOrNull;

			// アイコン表示
			icon_.setup(texMngr);
			icon_.load(id);

			var line = ct.get(id);
			// Name and description are message keys from the catalog line; the key for the place
			// list comes from the material table for the same id.
			name_.text = MT.getMessage(line.getName());
			detail_.text = MT.getMessage(line.getDesc());
			placeList_.text = MT.getMessage(im.getPlace(id));

			// The caller's onClose, if one was given, runs first, and then the window closes.
			closeButton_.onClick.AddListener(() => { if (null != onClose) { onClose(this); } close(); });
		}
	}
}

/*
 * A simple-window body that shows one memoca's icon, name and description and, on confirm, sends
 * the armament slot assignment through the web API. create opens the window from a named prefab
 * and passes its arguments to setup through the body callback. The armament and onSubmit are
 * touched only after the API call emits.
 */
namespace Pages.Frame.ArmamentTop.SubPages.ArmamentList.MemocaWindow
{
	using System;
	using System.Collections.Generic;
	using UI;
	using UniRx;
	using UnityEngine;
	using Sub.UI.SimpleWindow;

	/// <summary>
	/// メモカの詳細窓. 決定で兵装の指定スロットにメモカを付け (API)、onSubmit を呼ぶ.
	/// </summary>
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ArmamentList/MemocaWindow/DetailWin")]
	public sealed class DetailWin : SimpleWindow.BodyBase
	{
		[SerializeField]
		private Common.CatalogIcon.AutoHandler icon_ = null;
		[SerializeField]
		private UITextEx name_ = null;
		[SerializeField]
		private UITextEx desc_ = null;
		[SerializeField]
		private UIButtonEx submitBtn_ = null;
		[SerializeField]
		private UIButtonEx cancelBtn_ = null;

		public static SimpleWindow create(TexClusterForImage.ManagerRoot texMngr, uint memocaId, UserData.Arma arma, int slotIdx, Action onSubmit, RectTransform root)
		{
			return SimpleWindow.create(root, "MemocaDetailWindow", null,
				FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				a => a.close(), false, true,
				body => ((DetailWin)body).setup(texMngr, memocaId, arma, slotIdx, onSubmit));
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, uint memocaId, UserData.Arma arma, int slotIdx, Action onSubmit)
		{
			var mt = MemocaTableAccessor.Instance;
			icon_.setup(texMngr);
			icon_.load(memocaId);
			name_.text = Configs.getMessageStr(mt.getName(memocaId));
			desc_.text = Configs.getMessageStr(mt.getDesc(memocaId));

			cancelBtn_.onClick.AddListener(() => close());
			submitBtn_.onClick.AddListener(() =>
			{
				// Disabled before the request so repeated taps cannot send it twice.
				submitBtn_.interactable = false;
				var param = new Dictionary<string, object>
				{
					{ arma is UserData.Wep ? "weapon_number" : "equipment_number", arma.UniqueId },
					{ "slot_index", slotIdx },
					{ "memoca_id", CatalogTableAccessor.Instance.getKeyFromHash(memocaId) },
				};
				WebApi.Caller.api_armament_set_memoca_slot(param).Subscribe(_ =>
				{
					// Local data changes only in the success callback, so a call that never emits
					// leaves the slot unchanged.
					arma.setMemoca(slotIdx, memocaId);
					close();
					if (onSubmit != null)
					{
						onSubmit();
					}
				});
			});
		}
	}
}

/*
 * Opens the gem shop as a simple window and runs a purchase. open picks the prefab and wires up
 * closing and the bought callback once the body loads. setupCore fills the product buttons from
 * the table and shows the gem count. buy installs a one-time completion handler and asks the
 * store. It then sends a non-empty receipt to the deposit API and refreshes the gem count on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Common.GemShopWin
{
	/// <summary>
	/// ジェムショップの窓: the products of the Payment_Element table; a purchase goes to the store (Native) and
	/// gems are deposited only for a receipt the store returns.
	/// </summary>
	[AddComponentMenu("Common/GemShopWin/Body")]
	public partial class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[SerializeField] private global::UI.UITextEx gemLbl_ = null;
		[SerializeField] private global::UI.UIButtonEx[] productBtns_ = null;
		[SerializeField] private global::UI.UIButtonEx closeBtn_ = null;

		private Action onBought_;

		public static Sub.UI.SimpleWindow.SimpleWindow create(TexClusterForImage.ManagerRoot texMngr, Action onClose = null, RectTransform parent = null, Action onBought = null)
		{
			return open("GemShopWindow", onClose, parent, onBought);
		}

		/// <summary>
		/// 季節ガチャから: the same shop in the seasonal prefab.
		/// </summary>
		public static Sub.UI.SimpleWindow.SimpleWindow createForSeasonal(TexClusterForImage.ManagerRoot texMngr, Action onClose = null, RectTransform parent = null, Action onBought = null)
		{
			return open("GemShopWindowSeasonal", onClose, parent, onBought);
		}

		private static Sub.UI.SimpleWindow.SimpleWindow open(string prefabName, Action onClose, RectTransform parent, Action onBought)
		{
			// With no parent given, the window goes under the page window root. Both this window
			// callback and the close button below end by calling onClose.
			return Sub.UI.SimpleWindow.SimpleWindow.create(parent ?? Pages.FramePageController.WindowRoot, prefabName, null,
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1, Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				w => w.close(false, _ => { if (onClose != null) onClose(); }),
				onLoaded: b =>
				{
					var body = (Body)b;
					body.onBought_ = onBought;
					// The close button is wired here because only this call has onClose.
					body.closeBtn_.onClick.AddListener(() => body.close(onClose));
				});
		}

		protected override void setupCore()
		{
			var tbl = Singleton<Payment_ElementTableAccessor>.Instance;
			// Products are sorted by the table's sort priority. With 3 ids and 5 buttons, buttons
			// 3 and 4 are hidden and get no listener.
			var ids = tbl.Keys.OrderBy(k => tbl.getSortPriority(k)).ToArray();
			for (int i = 0; i < productBtns_.Length; ++i)
			{
				productBtns_[i].gameObject.SetActive(i < ids.Length);
				if (i >= ids.Length) continue;
				var id = ids[i];
				productBtns_[i].setLabel(Configs.getMessageStr(tbl.getName(id)));
				// Each button buys the table's Android product id for its own captured id.
				productBtns_[i].onClick.AddListener(() => buy(tbl.getAndroid_productId(id)));
			}
			refresh();
		}

		private void refresh()
		{
			gemLbl_.text = UserStatus.Instance.resource.Gem.ToString();
		}

		private void buy(string productId)
		{
			// A purchase is refused while earlier purchases are being reprocessed or when the
			// store reports it cannot buy.
			if (IsReprocceingPurchasing || !Native.checkCanPurchase())
			{
				Toast.Root.show(Toast.Mode.Normal, Configs.getMessageStr("GEMSHOP_MSG_CANNOT_PURCHASE"));
				return;
			}
			// This replaces any earlier handler and clears itself on its first call, so each
			// request completes once.
			NativeReceiver.OnCompletePurchaseAction = (receipt, signature) =>
			{
				NativeReceiver.OnCompletePurchaseAction = null;
				// An empty or null receipt counts as a failure, and nothing is sent to the server.
				if (string.IsNullOrEmpty(receipt))
				{
					Toast.Root.show(Toast.Mode.Normal, Configs.getMessageStr("GEMSHOP_MSG_PURCHASE_FAILED"));
					return;
				}
				var prm = new Dictionary<string, object> { { "receipt", receipt }, { "signature", signature } };
				WebApi.Caller.api_payment_inappbilling_deposit(prm, ret =>
				{
					// Gems change only after the server accepts the receipt. The deposit call is
					// tied to this window's game object through AddTo.
					UserStatus.Instance.updateUserParams(ret.Result.Inventory, ret.Result.Resource);
					refresh();
					if (onBought_ != null) onBought_();
				}).Subscribe().AddTo(gameObject);
			};
			Native.RequestPurchase(productId, Configs.PlayerToken);
		}
	}
}

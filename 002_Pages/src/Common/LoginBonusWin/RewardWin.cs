/*
 * A simple window that shows the first reward of a list with its icon, its name and a counted-up
 * amount. create opens it through SimpleWindow with a fixed prefab name, size and zoom animations,
 * then calls setup on the new body. setup loads the icon, name and amount and wires the close
 * button. Each frame Update advances the icon and opens a detail window on a short tap or a
 * completed hold over the icon area.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Common.LoginBonusWin
{
	/**
	 * 報酬ウィンドウ
	 */
	public sealed class RewardWin : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[SerializeField]
		private global::UI.UIGraphicPointerInsideChecker pointerInsideChecker_;

		[SerializeField]
		private RectTransform iconRoot_;

		[SerializeField]
		private global::UI.UITextEx name_;

		[SerializeField]
		private global::UI.NumericText.CountUpFx amount_;

		[SerializeField]
		private global::UI.UIButtonEx closeBtn_;

		[SerializeField]
		private global::UI.UIButtonEx iconBtn_;

		private CatalogIcon.Root icon_ = null;

		private WebApi.Decoder.CommonRewardType reward_;

		private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(true);

		public static void create(
			TexClusterForImage.ManagerRoot texMngr,
			WebApi.Decoder.CommonRewardType[] rewards,
			System.Action onClose)
		{
			// The handler passed before the two flags closes the window and then calls onClose;
			// the setup callback runs once the body exists.
			Sub.UI.SimpleWindow.SimpleWindow.create(
				Pages.FramePageController.WindowRoot,
				"EventLoginRewardWin",
				new Vector2(678.0f, 694.4f),
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				ret => ret.close(false, a => { onClose(); }),
				false,
				false,
				(ret)=>
				{
					((RewardWin)ret).setup(texMngr, rewards, onClose);
				},
				-1
			);
		}

		private void setup(
			TexClusterForImage.ManagerRoot texMngr,
			WebApi.Decoder.CommonRewardType[] rewards,
			System.Action onClose)
		{
			// Only the first reward is shown. An empty array leaves reward_ null, which ends setup
			// here and makes Update do nothing.
			reward_ = rewards.FirstOrDefault();
			if(reward_ == null) { return; }

			uint catalogId = StrId.cnv(reward_.CatalogId);
			icon_ = CatalogIcon.Root.create(texMngr, iconRoot_);
			icon_.load(catalogId);

			CatalogTableAccessor acc = CatalogTableAccessor.Instance;
			name_.text = Configs.getMessageStr(acc.get(catalogId).getName());
			// The amount is handed to the count-up text as its target value.
			amount_.setTargetValue(reward_.Amount, true);

			closeBtn_.onClick.AddListener(()=>
			{
				close(onClose, false);
			});
		}

		private void Update()
		{
			if(reward_ == null) { return; }

			float deltaT = Timer.Statics.fixedDeltaT(2.0f, false);
			// The icon is advanced by Unity's frame delta.
			icon_.update(UnityEngine.Time.deltaTime);

			fInput_.update(pointerInsideChecker_.IsPointerInside);
			// Opening resets the input so one gesture opens only one window, then toggles the icon
			// button to restart its animation.
			System.Action detailOpen= ()=>
			{
				fInput_.reset();
				openDetail();
				iconBtn_.gameObject.SetActive(false);
				iconBtn_.gameObject.SetActive(true);
			};
			if(fInput_.IsLastTapped)
			{
				if(fInput_.LastTappedParam.isShortTap)
				{
					// Only the short tap plays the sound; a hold opens the same detail silently.
					Sound.Player.playSE ("button_positive");
					detailOpen();
				}
			}
			if(fInput_.IsLastDragged)
			{
				if(fInput_.LastDraggedParam.isCompHoldFirst)
				{
					detailOpen();
				}
			}
		}

		private void openDetail()
		{
			uint catalogId = StrId.cnv(reward_.CatalogId);
			RectTransform roots = Pages.FramePageController.WindowRoot;
			CatalogTableAccessor.Line info = CatalogTableAccessor.Instance.get(catalogId);
			// Weapons and equipment open the armament detail window; every other category opens
			// the generic reward item window with the reward's amount.
			switch(info.category)
			{
				case CatalogTableAccessor.Category.WeaponS:
				case CatalogTableAccessor.Category.WeaponL:
					DetailWin.Armament.Body.create(roots, catalogId, null);
					break;
				case CatalogTableAccessor.Category.EquipA:
				case CatalogTableAccessor.Category.EquipL:
					DetailWin.Armament.Body.create(roots, catalogId, null);
					break;
				default:
					ItemWin.RewardItemDetailWindow.create(
						roots,
						catalogId,
						"ITEM_WINDOW_MSG_DETAIL_TITLE",
						(int)reward_.Amount);
					break;
			}
		}
	}
}

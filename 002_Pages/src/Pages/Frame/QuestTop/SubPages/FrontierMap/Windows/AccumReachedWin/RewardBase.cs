/*
 * Base for a tappable reward slot in the accumulated bonus window. setup builds the tap and hold
 * callbacks, and subclasses fill and clear the slot through load, release and invalid. The owner
 * must call update each frame so finger input reaches the callbacks. A hold opens a detail window.
 * A short tap asks for confirmation, then claims the reward by its index through the API, updates
 * the inventory, shows what was gained and reports the new bonus state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UniRx;

using Sub.UI.SimpleWindow;
using LoadingEffect = Common.LoadingEffect;
using WebApi;
using WebApi.Decoder;
using WebApi.Decoder.Api.Frontier;
using Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin.DetailWin;
using Pages.Frame.PartyTop;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin
{
	public abstract class RewardBase : MonoBehaviourEx
	{
		#region serialize field

		[SerializeField]
		protected UI.UITextEx name_;

		[SerializeField]
		protected UI.UIGraphicPointerInsideChecker insideChecker_;

		[SerializeField]
		protected UI.UIButtonEx btn_;

		#endregion

		#region field

		/// <summary>
		/// Catalog ID shown in the slot. 0 means empty, and tap and hold both do nothing for it.
		/// </summary>
		protected uint id_;
		InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput(false);

		/// <summary>
		/// Once noTap sets this, it stays set; nothing here clears it.
		/// </summary>
		bool isNoTap_ = false;

		Action onHolding_;
		Action onTap_;

		#endregion

		public virtual void setup(
			TexClusterForImage.ManagerRoot texManager,
			int index,
			uint reward,
			Action<CommonFrontierAccumBonusType> onComplete,
			Action close)
		{
			var openDetail = new Action(() => {
				btn_.gameObject.SetActive(false);
				btn_.gameObject.SetActive(true);

				// A nonzero reward argument takes precedence over the loaded ID. With reward 0,
				// the detail window shows whatever load last put in id_.
				Window.create(FramePageController.WindowRoot, texManager, 0 != reward ? reward : id_);
			});

			onHolding_ = new Action(() => {
				if (isNoTap_) {
					return;
				}

				if (0 != id_) {
					openDetail();
				}
			});

			onTap_ = new Action(() => {
				if (isNoTap_) {
					Sound.Player.playSE("button_negative");
					return;
				}

				if (0 != id_) {
					Sound.Player.playSE("button_positive");

					var catTable = CatalogTableAccessor.Instance.get(id_);

					// The message key depends on whether the entry is a character, and the entry's
					// localized name fills the message's placeholder.
					SimpleDialog.create(
						FramePageController.WindowRoot,
						string.Empty,
						string.Format(Configs.getMessageStr(
							  CatalogTableAccessor.Category.Character != catTable.category
							? "P_QUESTTOP_MSG_FRONTIER_ACCUMU_BONUS_SSHELL"
							: "P_QUESTTOP_MSG_FRONTIER_ACCUMU_BONUS_CHARA"
							),
							Configs.getMessageStr(catTable.getName())),
						_ => new SimpleDialog.ButtonInfo[] {
							new SimpleDialog.ButtonInfo(
								Configs.getMessageStr("SYSTEM_MSG_DIALOG_NO"),
								_2 => true,
								SimpleDialog.ButtonInfo.ShapeType.Negative,
								true,
								"button_negative"),
							new SimpleDialog.ButtonInfo(
								Configs.getMessageStr("SYSTEM_MSG_DIALOG_YES"),
								_2 => {
									var loading = LoadingEffect.play(LoadingEffect.Type.ConnectingDark);

									// The request is built inside SelectMany, so it is sent only
									// when the chain is subscribed.
									Observable.ReturnUnit().SelectMany(__ => {
										var param2 = new Dictionary<string, object>() {
											{ "party_number", PartyEditManager.Instance.showingNormalPartyIdx },
											{ "reward_index", index },
										};

										return Caller.api_frontier_resolve_accum_bonus(
											param2,
											null,
											false);
									}).SelectMany(ret => {
										loading.Dispose();
										loading = null;

										var accumu = ret.Result.Detail.AccumBonus;

										//ユーザ情報の更新
										UserStatus.Instance.updateUserParams(
											ret.Result.Detail.Inventory,
											null,
											null);

										return RxEx.makeFromCB(cb => {
											var resources = ret.Result.Detail.Rewards.ToArray();

											global::Common.RewardWin.Body.createForFrontierAccumuBonus(
												Game.TexManager,
												resources,
												() => {

													// onComplete gets the bonus state returned by the
													// resolve call, but only after the reward window
													// finishes. The chain then emits and close runs.
													onComplete.Invoke(accumu);

													cb?.Invoke();
												},
												FramePageController.WindowRoot);
										});
									}).Subscribe(__ => {
										close?.Invoke();
									});

									return true;
								},
								SimpleDialog.ButtonInfo.ShapeType.Positive,
								true,
								"p_fro_accum_confirm_se")
						},
						null,
						-1);
				}
			});
		}

		public abstract void load(uint uid);
		public abstract void release();

		public abstract void invalid();

		public void update()
		{
			if (null == insideChecker_) {
				return;
			}

			// A short tap fires the tap callback, and the first completed hold of a drag fires the
			// hold callback. A press that is not a short tap never opens the confirmation.
			fingerInput_.update(insideChecker_.IsPointerInside);

			if (fingerInput_.IsLastTapped) {
				if (fingerInput_.LastTappedParam.isShortTap) {
					onTap_?.Invoke();
				}
			}

			if (fingerInput_.IsLastDragged) {
				if (fingerInput_.LastDraggedParam.isCompHoldFirst) {
					onHolding_?.Invoke();
				}
			}
		}

		public void noTap()
		{
			isNoTap_ = true;

			btn_.interactable = false;
		}

		void OnDestroy()
		{
			fingerInput_ = null;

			onHolding_ = null;
			onTap_ = null;
		}
	}
}

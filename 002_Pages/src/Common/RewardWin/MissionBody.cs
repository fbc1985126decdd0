/*
 * Shows the mission rewards from the last battle result. create picks one of three paths. With no
 * missions it calls onClose at once. With the reward-window option on, it opens a SimpleWindow
 * whose body is filled by setup. Otherwise it shows toasts and calls onClose. setup fills one row
 * per mission and pushes each reward into the scroll holder. Every mission in the current status
 * raises the shared playEffectTime_, and Update reveals the complete reward once that time has
 * passed.
 */
using System.Linq;

namespace Common.RewardWin
{
	public class MissionBody : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[UnityEngine.SerializeField] global::UI.UITextEx	titleText_		= null;
		[UnityEngine.SerializeField] global::UI.UIButtonEx	closeBtn_		= null;
		[UnityEngine.SerializeField] float			delayEffectTime_= 0.35f;
		[UnityEngine.SerializeField] float			playEffectTime_	= 0.6f;

		[UnityEngine.SerializeField] Mission[]			missions_		= null;
		[UnityEngine.SerializeField] ScrollHolder		holder_			= null;
		[UnityEngine.SerializeField] Comp				comp_			= null;
		[UnityEngine.SerializeField] UnityEngine.Animator effAnim_      = null;

		/// <summary>
		/// Status values from the progress data: 0 shows an unchecked row, 20 shows a check at
		/// once, and 10 is the only status that plays reveal effects.
		/// </summary>
		const long STATUS_NOT		= 0;
		const long STATUS_CURRENT	= 10;
		const long STATUS_CLEARED	= 20;

		InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput();

		//--------------------------------------------------------------------
		public static void create(
			string							title,
			TexClusterForImage.ManagerRoot	texRoot,
			System.Action					onClose,
			UnityEngine.RectTransform		parent = null)
		{
			// A null progress object, null Missions or an empty list all count as nothing to show,
			// so the caller's flow goes on without a window.
			var progs = UserStatus.Instance.btlResult.missionProg;
			if ((progs?.Missions?.Count ?? 0) == 0)
			{
				onClose?.Invoke();
				return;
			}

			if (Config.OptionParameters.Instance.IsShowRewardWin.Value)
			{
				// Closing the window through the callback below runs onClose only after the close
				// has finished. The last callback hands the created body to setup.
				Sub.UI.SimpleWindow.SimpleWindow.create(
					parent ?? Pages.FramePageController.WindowRoot,
					"MissionRewardWindow",
					new UnityEngine.Vector2(675.0f, 600.0f),
					Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
					Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
					a => {
						a.close(
							false,
							win => {
								onClose?.Invoke();
							},
							true);
					},
					false,
					false,
					ret => {
						((MissionBody)ret).setup(texRoot, title, onClose, parent);
					});
			}
			else
			{
				var ct = CatalogTableAccessor.Instance;
				var mt = MessageTableAccessor.Instance;

				// Formats one toast per reward, filling the message with the catalog item's name
				// and the amount.
				var toast = new System.Action<WebApi.Decoder.CommonRewardType[], string>((rewards, msgId) => {
					foreach (var r in rewards)
					{
						Toast.Root.show(
							Toast.Mode.Normal,
							string.Format(mt.getMessage(msgId), mt.getMessage(ct.get(StrId.cnv(r.CatalogId)).getName()), r.Amount.ToString()),
							true);
					}
				});

				// Only missions in the current status produce toasts; unreached and already
				// cleared missions are skipped.
				foreach (var p in progs.Missions.Where((a) => STATUS_CURRENT == a.Status).ToArray())
				{
					toast(p.Rewards.ToArray(), "TOAST_MSG_MISSION_REWARDWIN_SMPL_TST");
				}

				// A null Complete makes this comparison false, so no complete toast is shown.
				if (progs.Complete?.Status == STATUS_CURRENT)
				{
					toast(progs.Complete.Rewards.ToArray(), "TOAST_MSG_MISSION_COMP_REWARDWIN_SMPL_TST");
				}
				// onClose runs right after the toasts are queued, without waiting for them to
				// disappear.
				onClose?.Invoke();
			}
		}

		void setup(
			TexClusterForImage.ManagerRoot	texRoot,
			string							title,
			System.Action					onClose,
			UnityEngine.RectTransform		parent)
		{
			titleText_.text = Configs.getMessageStr(title);
			closeBtn_.onClick.AddListener(
				() => close(onClose, false));

			holder_.setup(texRoot);

			// Mission i fills row missions_[i], so the serialized rows must be at least as many as
			// the missions returned.
			var data = UserStatus.Instance.btlResult.missionProg.Missions.ToArray();
			for (int i = 0; i < data.Length; ++i)
			{
				setMissionReward(missions_[i], data[i]);
			}
			setMissionComp(texRoot);
		}

		void Update()
		{
			//結果画面が消えると動かなくなるので、timerSystemは使わず
			var dt = Timer.Statics.fixedDeltaT(2.0f);
			// The input is fed whether the pointer is over the complete reward's graphic, so taps
			// and holds only count on that icon.
			fingerInput_.update(comp_.pic.IsPointerInside);
			// A short tap and a completed first hold both open the same detail window. pressReset
			// then clears the button's pressed look.
			if (fingerInput_.IsLastTapped && fingerInput_.LastTappedParam.isShortTap)
			{
				showCompRewardDetailWin(comp_.CatalogId, comp_.Amount);
				comp_.btn.pressReset();
			}
			else if (fingerInput_.IsLastDragged && fingerInput_.LastDraggedParam.isCompHoldFirst)
			{
				showCompRewardDetailWin(comp_.CatalogId, comp_.Amount);
				comp_.btn.pressReset();
			}

			// Only a complete reward in the current status animates, and endAnim makes the reveal
			// run once.
			if (comp_.IsCurrent && !comp_.endAnim)
			{
				// playEffectTime_ has been raised by setMissionReward by this point. Example: with
				// two current missions it goes 0.6 → 0.95 → 1.3, so the complete reward appears
				// 1.3 s after the window starts updating.
				if (playEffectTime_ <= (comp_.elapsedTime += dt))
				{
					if (null != comp_.particle)
					{
						comp_.particle.Play();
					}
					comp_.canvas.alpha = 1.0f;
					comp_.check.gameObject.SetActive(true);

					// An empty tag skips the animator trigger but still reveals the check.
					if (!string.IsNullOrEmpty(comp_.tag))
					{
						effAnim_.SetTrigger(comp_.tag);
					}
					comp_.endAnim = true;
				}
			}
		}

		void setMissionReward(Mission body, WebApi.Decoder.CommonStageMissionProgressType data)
		{
			var msnTbl = Stage_MissionTableAccessor.Instance;
			var mt    = MessageTableAccessor.Instance;

			var missionId = StrId.cnv(data.MissionId);
			// Exactly one of these flags is true for a known status. An unknown status leaves both
			// check and nonCheck hidden.
			var isNot     = STATUS_NOT == data.Status;
			var isCurrent = STATUS_CURRENT == data.Status;
			var isCleared = STATUS_CLEARED == data.Status;
			body.text.text = mt.getMessage(msnTbl.getName(missionId));
			body.check.gameObject.SetActive(isCurrent || isCleared);
			body.nonCheck.gameObject.SetActive(isNot);

			// Rewards of a current mission carry the mission's effect time and a callback that
			// fires the row's animator trigger and swaps it to checked. Rewards in other statuses
			// get time 0 and no callback.
			for (int i = 0; i < data.Rewards.Count; ++i)
			{
				if (isCurrent)
				{
					holder_.push(new ElemInfo(
						data.Rewards[i],
						new ElemInfo.DetailInfo(
							(isCurrent || isCleared),
							isCurrent,
							playEffectTime_,
							() =>
							{
								if (!string.IsNullOrEmpty(body.tag))
								{
									effAnim_.SetTrigger(body.tag);
								}
								body.check.gameObject.SetActive(true);
								body.nonCheck.gameObject.SetActive(false);
							}
						)
					));
				}
				else
				{
					holder_.push(new ElemInfo(
						data.Rewards[i],
						new ElemInfo.DetailInfo((isCurrent || isCleared), isCurrent, 0f, null)));
				}
			}
			// The raise comes after the loop, so all rewards of one mission share one time and the
			// next current mission starts delayEffectTime_ later.
			if (isCurrent)
			{
				playEffectTime_ += delayEffectTime_;
			}
		}

		/// <summary>
		/// The complete reward is optional. Only the first entry of its Rewards is shown, so it
		/// must hold at least one reward.
		/// </summary>
		public void setMissionComp(TexClusterForImage.ManagerRoot texRoot)
		{
			var comp = UserStatus.Instance.btlResult.missionProg.Complete;
			if (null == comp)
			{
				return;
			}
			var rew  = comp.Rewards[0];
			var line = CatalogTableAccessor.Instance.get(StrId.cnv(rew.CatalogId));

			comp_.setup(texRoot, rew, comp.Status);
		}

		void showCompRewardDetailWin(uint catId, long amount)
		{
			// CatalogId stays 0 until Comp.setup runs, so taps on a complete reward that was never
			// set up do nothing.
			if (0 == catId)
			{
				return;
			}

			//ひとつ上のレイヤーにだす為取得
			UnityEngine.RectTransform topRect = null;
			var parent = Pages.FramePageController.WindowRoot;
			// Climbs while the parent is a RectTransform. topRect ends as the highest
			// RectTransform above the window root, or stays null when the root is null.
			while (null != parent)
			{
				topRect = parent;
				parent  = parent.parent as UnityEngine.RectTransform;
			}

			var line = CatalogTableAccessor.Instance.get(catId);
			// Weapons and equipment open the armament detail by catalog id. Every other category
			// opens the item detail, with the amount narrowed to int.
			switch (line.category)
			{
			case CatalogTableAccessor.Category.WeaponS:
			case CatalogTableAccessor.Category.WeaponL:
			{
				DetailWin.Armament.Body.create(topRect, catId);
			}
			break;

			case CatalogTableAccessor.Category.EquipA:
			case CatalogTableAccessor.Category.EquipL:
			{
				DetailWin.Armament.Body.create(topRect, catId);
			}
			break;

			default:
				Common.ItemWin.RewardItemDetailWindow.create(topRect, catId, "ITEM_WINDOW_MSG_DETAIL_TITLE", (int)amount);
				break;
			}
		}

		[System.Serializable]
		class Mission
		{
			public global::UI.UITextEx	text		= null;
			public global::UI.UIImageEx	check		= null;
			public global::UI.UIImageEx	nonCheck	= null;
			public string       tag         = string.Empty;
		}

		[System.Serializable]
		class Comp
		{
			public CatalogIcon.AutoHandler			icon		= null;
			public global::UI.NumericText.CountUpFx			amount		= null;
			public global::UI.UIImageEx						check		= null;
			public UnityEngine.ParticleSystem		particle	= null;
			public UnityEngine.CanvasGroup          canvas      = null;
			public string                           tag;
			public global::UI.UIButtonEx btn       = null;
			public global::UI.UIGraphicPointerInsideChecker pic       = null;

			[UnityEngine.HideInInspector] public float elapsedTime = 0.0f;
			[UnityEngine.HideInInspector] public bool  endAnim     = false;

			public uint CatalogId
			{
				get;
				private set;
			}

			public long Amount
			{
				get;
				private set;
			}

			public bool IsCleared
			{
				get;
				private set;
			}

			public bool IsCurrent
			{
				get;
				private set;
			}

			public void setup(TexClusterForImage.ManagerRoot texRoot, WebApi.Decoder.CommonRewardType reward, long status)
			{
				CatalogId = StrId.cnv(reward.CatalogId);
				Amount    = reward.Amount;

				// The icon handler is set up with the texture root only on first use; later setups
				// just load the new id.
				if (!(icon.IsInitialized))
				{
					icon.setup(texRoot);
				}
				icon.load(CatalogId);

				// A current reward counts as cleared too, so its check shows right away and Update
				// then plays the extra reveal.
				IsCleared = (STATUS_CURRENT == status) || (STATUS_CLEARED == status);
				IsCurrent = STATUS_CURRENT == status;
				
				amount.setTargetValue((long)reward.Amount, false);
				canvas.alpha = 1.0f;
				check.gameObject.SetActive(IsCleared);
				elapsedTime = 0;
				endAnim     = false;
			}
		}
		enum Diff
		{
			Normal = 1,
			Hard   = 2,
		}
	}
}

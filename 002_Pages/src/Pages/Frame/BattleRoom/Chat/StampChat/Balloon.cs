/*
 * Runs the battle-room stamp chat: a scrollable stamp picker sends throttled stamp requests, and
 * stamps arriving in the synced log appear in per-user speech balloons. Balloon holds one user
 * slot and plays its show and hide animations. Root assigns balloons to user ids, places each one
 * at the seat node matching that user's position in the seat list, and toggles the picker by
 * button or short tap. Seat positions come from resetViewPos; until it runs, the seat list is
 * empty and new balloons stay where they are.
 */
using System.Collections.Generic;
using System.Linq;
using PMath;
using UniRx;

namespace Pages.Frame.BattleRoom.Chat.StampChat {
	public class Balloon : MonoBehaviourEx {
		[UnityEngine.SerializeField] UnityEngine.Animator anim_;
		[UnityEngine.SerializeField] TexClusterForImage.ImageWithTexCluster artImage_;

		/// <summary>
		/// -1 marks a free balloon; allocate claims it for one user and deallocate frees it.
		/// </summary>
		public int FromUserId { get; private set; } = -1;
		SerialDisposable showDisp_ = new SerialDisposable();
		/// <summary>
		/// Animator hash of the ForceHide parameter, shared by all balloons and computed once; 0
		/// means not yet computed.
		/// </summary>
		static int aNHFHide_g;


		public void setup(TexClusterForImage.ManagerRoot TexManager) {
			if(!artImage_.IsInitiaized) {
				artImage_.setup(TexManager);
			}

			deallocate();
			checkANHash();
		}
		public void allocate(int fromUserId) {
			FromUserId = fromUserId;
		}
		public void deallocate() {
			FromUserId = -1;
		}

		/// <summary>
		/// Clears ForceHide, fires the Visible trigger and loads the stamp texture; assigning to
		/// showDisp_ disposes any earlier show subscription first.
		/// </summary>
		public void show(uint id) {
			var table = Singleton<Stamp_Chat_ImageTableAccessor>.Instance;
			var spriteName = table.getTextureName(id);

			anim_.SetBool(aNHFHide_g, false);
			showDisp_.Disposable = Observable.ReturnUnit()
				.Do(_ => { anim_.SetTrigger(Common.AnimNHash.Visible); })
				.Do(_ => { artImage_.load(spriteName, spriteName); })
				.Subscribe();
		}
		public void hide() {
			// Clearing the disposable ends pending show work before the hide animation is forced.
			showDisp_.Disposable = null;
			anim_.SetBool(aNHFHide_g, true);
		}

		public void setPos(UnityEngine.RectTransform rt) {
			rectTransform.localPosition = rt.localPosition;
		}

		void OnDestroy() {
			showDisp_.Disposable = null;
		}

		static void checkANHash() {
			if(aNHFHide_g == 0) {
				aNHFHide_g = UnityEngine.Animator.StringToHash("ForceHide");
			}
		}
	}

	public sealed class Root : RootBase {
		[UnityEngine.SerializeField]
		float sendInterval_ = 2.0f;
		[UnityEngine.SerializeField] UI.UIGraphicPointerInsideChecker pointerInsideChecker_;
		[UnityEngine.SerializeField] StampHolder.ScrollHolder holder_;
		[UnityEngine.SerializeField] Common.UI.SimpleFadable fadable_;
		[UnityEngine.SerializeField]
		private UI.UIButtonEx openBtn_;
		[UnityEngine.SerializeField]
		private UI.UIGraphicHiddenCollider collider_;
		[UnityEngine.SerializeField] Balloon[]	balloon_;
		[UnityEngine.SerializeField] UnityEngine.RectTransform[] node_;

		private BattleRoomController ctrl_;
		/// <summary>
		/// Seat list: entry j is the user index drawn at node_[j], and negative entries are skipped
		/// as empty seats.
		/// </summary>
		private int[] userIdxs_ = new int[0]; // 0:none
		private Subject<uint> onSendStamp_ = new Subject<uint>();
		private SerialDisposable sendDisp_ = new SerialDisposable();
		private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(false);
		private bool isInput_;
		private long lastLogDate_;
		private static uint seShowH_g;

		public override sealed void setInteractable(bool interactable) {
			openBtn_.interactable = interactable;
		}

		public override sealed void setup(
			BattleRoomController ctrl) {
			ctrl_ = ctrl;
			ctrl_.requestSyncChatStatus(BattleRoomController.ChatStatus.None);
			ctrl.Syncr.clearChatLog();
			// With the default 2 seconds, picks at 0.0 s, 1.5 s and 2.5 s send only the first and
			// the third.
			sendDisp_.Disposable = onSendStamp_.ThrottleFirst(
				System.TimeSpan.FromSeconds(sendInterval_))
				.Subscribe(i => { ctrl.Syncr.requestStampChat(i); })
				.AddTo(gameObject);

			var table = Singleton<Stamp_Chat_ImageTableAccessor>.Instance;
			holder_.setup(
				Game.TexManager,
				(i) => { onSendStamp_.OnNext(i.id); });

            foreach(var id in table.HashKeys) {
                // 同じIDのスタンプはひとつ
                holder_.push(new StampHolder.ElemInfo(id));
            }
            holder_.bestfit();
			foreach(var it in balloon_) {
				it.setup(Game.TexManager);
			}

			collider_.gameObject.SetActive(isInput_);
			openBtn_.onClick.AddListener(
				() => { viewSwitch(); });
            isInput_ = false; // reset
        }

		public override sealed void update() {
			// Finger input is fed with whether the pointer is inside the picker area, and a short
			// tap toggles the picker just as the button does.
			fInput_.update(pointerInsideChecker_.IsPointerInside);
			if(fInput_.IsLastTapped) {
				var param = fInput_.LastTappedParam;
				if(param.isShortTap) {
					viewSwitch(); // 明示的に開閉のアニメーションを表示したいのでこっち
				}
			}

			// The fade is restarted only when its visibility disagrees with isInput_, then
			// advanced by the fixed time step.
			if(isInput_) {
				if(!fadable_.Visible) {
					fadable_.show();
				}
			} else {
				if(fadable_.Visible) {
					fadable_.hide();
				}
			}
			fadable_.update(Timer.Statics.fixedDeltaT());

			LinkedListNode<Common.Network.RoomStampChatPacket> next = null;
			// Same newest-first walk as the free chat log: next stops at the oldest stamp newer
			// than lastLogDate_, and the second loop shows stamps oldest to newest.
			for(var cur = ctrl_.Syncr.ChatStpLog.First;
				cur != null && lastLogDate_ < cur.Value.date;
				cur = cur.Next) {
				next = cur;
			}
			for(; next != null; next = next.Previous) {
				lastLogDate_ = next.Value.date;
				int userId = next.Value.fromUserId;
				// Sender id 0 is shown as user 1; resetViewPos only claims balloons for indexes
				// above 0.
				if (userId == 0) {
					userId = 1;
				}
				showStamp(userId, next.Value.stampId);
			}
		}

		public override void resetViewPos(int[] userIdxs) {
			userIdxs_ = userIdxs;

			// A balloon is claimed for each seated user before positioning, so later stamps find
			// their balloon already placed.
			foreach(var userIdx in userIdxs) {
				if(0 < userIdx)
					allocBalloon(userIdx);
			}

			// Each claimed balloon moves to the node of the seat whose user matches it.
			for(int i = 0; i < balloon_.Length; ++i) {
				if(0 <= balloon_[i].FromUserId) {
					bool seated = false;
					for(int j = 0; j < userIdxs.Length; ++j) {
						if(userIdxs[j] < 0) continue;
						if(balloon_[i].FromUserId == userIdxs[j]) {
							balloon_[i].setPos(node_[j]);
							seated = true;
							break;
						}
					}
					// Balloons whose user has no seat, or whose index is at or past the seat
					// count, are hidden and freed.
					if(!seated || userIdxs.Length <= i) {
						balloon_[i].hide();
						balloon_[i].deallocate();
					}
				}
			}
		}


		void viewSwitch() {
			isInput_ = !isInput_;
			Sound.Player.playSE(isInput_
				? Sound.SEID.BUTTON_NEGATIVE : Sound.SEID.BUTTON_POSITIVE);
			collider_.gameObject.SetActive(isInput_);

			ctrl_.requestSyncChatStatus(isInput_
				? BattleRoomController.ChatStatus.InputingStampChat
				: BattleRoomController.ChatStatus.None);
		}

		/// <summary>
		/// Returns the balloon already held by fromUserId, else claims the first free one, else
		/// null when every balloon is in use.
		/// </summary>
		Balloon allocBalloon(int fromUserId) {
			var found = balloon_.FirstOrDefault(a => a.FromUserId == fromUserId);
			if(null != found) {
				return found;
			}
			foreach(var blln in balloon_) {
				if(blln.FromUserId < 0) {
					blln.allocate(fromUserId);
					return blln;
				}
			}
			return null;
		}
		void showStamp(int fromUserId, uint stampId) {
			// The sound hash is computed once and cached in a static; 0 means not yet computed.
			if(seShowH_g == 0) {
				seShowH_g = CRC32.compute("se_0010", uint.MaxValue);
			}
			Sound.Player.playSE(seShowH_g);

			foreach(var blln in balloon_) {
				if(blln.FromUserId == fromUserId) {
					blln.show(stampId);
					return;
				}
			}

			{
				// No balloon holds this user yet, so one is claimed and placed at the user's seat
				// node if the seat list contains them; otherwise it shows at its current position.
				var newBlln = allocBalloon(fromUserId);

				if(null == newBlln) {
					Diagnostics.Error.warn("stamp balloon allocate error.");
					return;
				}

				for(int i = 0; i < userIdxs_.Length; ++i) {
					if(userIdxs_[i] < 0) continue;
					if(newBlln.FromUserId == userIdxs_[i]) {
						newBlln.setPos(node_[i]);
						break;
					}
				}
				newBlln.show(stampId);
			}
		}
	}
}

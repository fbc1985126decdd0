/*
 * Shows a battle-room free-text chat panel whose open button is gated on the user's age-based
 * community permission, and asks for a birthday first when none is stored. setup wires the input
 * area to send messages through the controller's syncer and reports chat status each time the
 * panel toggles. update then copies newly arrived chat log entries into the scroll log, oldest
 * first, but only once community is allowed.
 */
using System;
using System.Collections.Generic;
using Common.Network;
using PMath;
using Timer;
using UniRx;

namespace Pages.Frame.BattleRoom.Chat.FreeInputChat {
	public sealed class Root : RootBase {
		[UnityEngine.SerializeField] private LogHolder.ScrollHolder logHolder_;
		[UnityEngine.SerializeField] private InputArea inputArea_;
		[UnityEngine.SerializeField]
		private UI.UIButtonEx openBtn_;
		[UnityEngine.SerializeField]
		private UI.UIGraphicHiddenCollider collider_;
		private BattleRoomController ctrl_;
		/// <summary>
		/// Date of the newest log entry already pushed to the scroll log; entries dated at or below
		/// it are skipped.
		/// </summary>
		private long lastLogData_;
		private bool canComunity_;

		public override void setInteractable(bool interactable) {
			openBtn_.interactable = interactable;

		}

		public override void setup(BattleRoomController ctrl) {
			ctrl_ = ctrl;
			ctrl.Syncr.clearChatLog();
			collider_.gameObject.SetActive(inputArea_.visible);
			// The first callback sends typed text as a chat message; the second requests NotReady
			// main status and deactivates the collider.
			inputArea_.setup(
				(text) => { ctrl.Syncr.requestMessageChat(text); },
				() => {
					ctrl.requestSyncMainStatus(BattleRoomController.SyncStatus.NotReady);
					collider_.gameObject.SetActive(false);
				}
			);


			Action openChat = () => {
				inputArea_.visible = !inputArea_.visible;
				collider_.gameObject.SetActive(inputArea_.visible);
				ctrl.requestSyncChatStatus(inputArea_.visible
					? BattleRoomController.ChatStatus.InputingFreeChat
					: BattleRoomController.ChatStatus.None);



			};


			// birthday is captured by the closures below, so each call to check refreshes the
			// value the click handler tests.
			DateTimeOffset? birthday = UserStatus.Instance.userData.getBirthday();
			Action check = () => {
				birthday = UserStatus.Instance.userData.getBirthday();

				if(birthday != null) {
					// The birthday is moved back to day 1 of its month before the age is taken; a
					// day-15 birthday goes back 14 days.
					int age = birthday.Value.AddDays(-(birthday.Value.Day - 1)).getAge(ServerClock.CurrentLocal);
					var aa = AgeAuthority.getAuthority(age);

					canComunity_ = aa.community;
				}
			};
			check.Invoke();

			openBtn_.onClick.AddListener(
				() => {
					// The sound is chosen before toggling: negative when the area is open and
					// about to close, positive otherwise.
					Sound.Player.playSE(inputArea_.visible
						? Sound.SEID.BUTTON_NEGATIVE : Sound.SEID.BUTTON_POSITIVE);


					// With no birthday stored, a birthday input window opens, and chat opens only
					// after a submit whose re-check grants community permission.
					if(birthday == null) {
						Common.BirthdayInputWin.Body.create(
							(submit) => {
								if(submit) {
									check.Invoke();
									if(canComunity_) openChat.Invoke();
								}
							},null
							);
						return;
					} else if(canComunity_) {
						openChat.Invoke();
					} else {
						// A denial is re-checked once before the age toast is shown, so a birthday
						// changed since setup can grant access on this click.
						check.Invoke();
						if(canComunity_) {
							openChat.Invoke();
						} else {
							Common.Toast.Root.show(Common.Toast.Mode.Normal,Configs.getMessageStr("TOAST_MSG_CHAT_ERROR_AGE"));
						}
					}
				});
		}

		public override void update() {
			if(!canComunity_) {
				return;
			}

			LinkedListNode<RoomMessageChatPacket> next = null;
			// Walks from the front while entries are newer than lastLogData_, leaving next at the
			// oldest new entry, so newest entries must sit at the front; dates 30, 20, 10 with
			// lastLogData_ 15 stop at 20.
			for(var cur = ctrl_.Syncr.ChatMsgLog.First;
				cur != null && lastLogData_ < cur.Value.date;
				cur = cur.Next) {

				next = cur;
			}
			// Walking back toward the front pushes 20 and then 30, so the log reads in arrival
			// order and lastLogData_ ends at the newest date.
			for(; next != null; next = next.Previous) {
				lastLogData_ = next.Value.date;
				var elem = new LogHolder.ElemInfo(
					next.Value.fromUserId,
					next.Value.message,
					ctrl_.ClientId == next.Value.fromUserId);
				logHolder_.pushBack(elem);
			}
			inputArea_.update();
		}
	}
}

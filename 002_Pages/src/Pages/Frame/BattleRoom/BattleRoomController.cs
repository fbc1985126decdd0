using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Pages.Frame.QuestTop;
using WebApi.Decoder;

namespace Pages.Frame.BattleRoom
{
	/// <summary>
	/// The room page's side of the relay: which lobby and quest the room is for, the statuses each member shows the others,
	/// the ready check (the host waits for everyone, counts down, then fixes the battle members) and the host's
	/// matching permit.
	/// </summary>
	public sealed class BattleRoomController
	{
		public enum SyncStatus { NotReady = 0, RoomSetting, QuestSelect, Analyze, CharaChange, CharaDetail, UserDetail, UserInvite, Start = 90, Battle = 100 }
		public enum ChatStatus : short { None = 0, Nomal = None, InputingFreeChat, InputingStampChat }
		public enum ReadyCheckStatus : byte { Wait = 0, Ready, NotReady }
		public enum SleepStatus : short { Awaken = 0, Sleep }

		/// <summary>How long a ready host waits for the others before they become kickable, and the countdown after all are ready.</summary>
		private const float READY_WAIT_TIME = 30f;
		private const float COUNTDOWN_TIME = 5f;

		private Action<string[]> onReadyTimeout_;
		private Action onError_;
		private float readyWaitTimer_;
		private float countdownTimer_;
		private bool? permit_;

		public static BattleRoomController Instance { get { return Singleton<BattleRoomController>.Instance; } }

		public Synchronizer2 Syncr { get { return Synchronizer2.Instance; } }
		public QuestType QuestType { get; private set; }
		public uint SectionId { get; private set; }
		public long Lobby { get; private set; }
		public string Room { get; private set; }
		public string Comment { get; private set; }
		/// <summary>The room's end time; the lobby carries none, so a room does not expire by itself.</summary>
		public long? ExpireAt { get; private set; }
		public RoomConfigWin.Body.Setting RoomSetting { get; private set; }
		public bool IsRoomHost { get; private set; }
		public bool IsReadyCheck { get { return null != Syncr && Syncr.NowSendCheckStatus == (byte)ReadyCheckStatus.Ready; } }
		public bool IsReady { get; private set; }
		public bool IsEnded { get; private set; }
		public bool IsSleep { get { return null != Syncr && Syncr.NowSendSleepStatus == (short)SleepStatus.Sleep; } }
		public bool IsError { get; private set; }
		public int ClientId { get { return Synchronizer2.BattlePlayerSlotNum; } }

		public void setup(QuestType questType, uint sectionId, CommonLobbyType lobbyInfo, Action<string[]> onReadyTimeout, Action onError)
		{
			reset();
			QuestType = questType;
			SectionId = sectionId;
			onReadyTimeout_ = onReadyTimeout;
			onError_ = onError;
			var server = WebSocketServer.Instance;
			if (null != lobbyInfo)
			{
				long lobby;
				long.TryParse(lobbyInfo.LobbyId, out lobby);
				Lobby = lobby;
				Room = lobbyInfo.LobbyId;
				Comment = lobbyInfo.Comment;
				IsRoomHost = null != lobbyInfo.Owner && null != lobbyInfo.Owner.Profile && lobbyInfo.Owner.Profile.UserId == Configs.UserId;
			}
			else
			{
				Lobby = server.LobbyId;
				Room = server.RoomId;
				IsRoomHost = null != Syncr && Syncr.IsGameHost;
			}
			server.setup();
			Syncr.setup(server);
			// Back from a battle the room starts none until the host starts the next.
			Syncr.clearBattleMember();
		}

		public void setRoomSetting(RoomConfigWin.Body.Setting setting)
		{
			RoomSetting = setting;
		}

		public void changeQuest(QuestType questType, uint sectionId)
		{
			QuestType = questType;
			SectionId = sectionId;
		}

		public void changeComment(string comment)
		{
			Comment = comment;
		}

		/// <summary>The host opens the relay room for its lobby, a guest joins it; onJoined runs once inside.</summary>
		public void joinRoom(Action onJoined)
		{
			var server = WebSocketServer.Instance;
			// A new connection completes without a value (only one already open gives one).
			server.connect().Concat(Observable.ReturnUnit()).First()
				.SelectMany(_ => IsRoomHost ? server.createRoom(Lobby, Room) : server.joinRoom(Lobby, Room, 0))
				.First()
				.Subscribe(_ => onJoined(), _ => fail());
		}

		public IObservable<Unit> leaveRoom()
		{
			return WebSocketServer.Instance.leaveRoom();
		}

		public void disconnect()
		{
			WebSocketServer.Instance.disconnect().Subscribe();
		}

		public void getRoomMembers()
		{
			WebSocketServer.Instance.getRoomMembers(Room).Subscribe();
		}

		/// <summary>After a member change the host's ready check starts over; true when it was running.</summary>
		public bool updateMember()
		{
			bool wasRunning = IsReady || 0f < readyWaitTimer_;
			readyWaitTimer_ = 0f;
			countdownTimer_ = 0f;
			IsReady = false;
			return wasRunning;
		}

		public void requestSyncMainStatus(SyncStatus status)
		{
			Syncr.requestSyncMainStatus((int)status);
		}

		public void requestSyncChatStatus(ChatStatus status)
		{
			Syncr.requestSyncChatStatus((short)status);
		}

		public void requestSyncReadyCheckStatus(ReadyCheckStatus status)
		{
			Syncr.requestSyncCheckStatus((byte)status);
		}

		/// <summary>The host lets others match into its lobby or not; the server is asked only on a change unless statusSync.</summary>
		public void setRoomMattingPermit(bool allowMatting, bool statusSync)
		{
			if (!IsRoomHost || (!statusSync && permit_ == allowMatting))
			{
				return;
			}
			permit_ = allowMatting;
			var param = new Dictionary<string, object> { { "lobby_id", Lobby } };
			if (allowMatting)
			{
				WebApi.Caller.api_matching_accept_lobby(param).Subscribe();
			}
			else
			{
				WebApi.Caller.api_matching_refuse_lobby(param).Subscribe();
			}
		}

		public void resetReadyCheck()
		{
			requestSyncReadyCheckStatus(ReadyCheckStatus.Wait);
			updateMember();
			if (IsRoomHost)
			{
				Syncr.setRequestDisplayTime(Synchronizer2.DISABLE_DISPLAYTIME);
			}
		}

		/// <summary>Once a frame from the room page.</summary>
		public void update()
		{
			var sync = Syncr;
			if (null == sync || IsError)
			{
				return;
			}
			if (sync.IsDisconnectError || sync.IsRoomBroken)
			{
				fail();
				return;
			}
			if (sync.IsInBattle())
			{
				if (!IsEnded && (!sync.IsGameHost || sync.IsSameHostProgress()))
				{
					sync.fixBattleMember();
					IsEnded = true;
				}
				return;
			}
			if (!IsRoomHost)
			{
				IsReady = 0f <= sync.DisplayTime;
				return;
			}
			updateHostReadyCheck(sync);
		}

		private void updateHostReadyCheck(Synchronizer2 sync)
		{
			if (!IsReadyCheck)
			{
				updateMember();
				sync.setRequestDisplayTime(Synchronizer2.DISABLE_DISPLAYTIME);
				return;
			}
			var members = sync.MemberList ?? new List<Brarovik.KtbWebSocket.KtbWebSocket3.Member>();
			string[] notReady = members.Select(m => m.Id)
				.Where(id => id != sync.UserName)
				.Where(id => { var s = sync.getMainStatus(id); return null == s || s.checkStatus != (byte)ReadyCheckStatus.Ready; })
				.ToArray();
			if (0 < notReady.Length || members.Count < 2)
			{
				IsReady = false;
				countdownTimer_ = 0f;
				sync.setRequestDisplayTime(Synchronizer2.DISABLE_DISPLAYTIME);
				readyWaitTimer_ += Time.unscaledDeltaTime;
				if (READY_WAIT_TIME <= readyWaitTimer_ && 0 < notReady.Length)
				{
					readyWaitTimer_ = 0f;
					if (null != onReadyTimeout_)
					{
						onReadyTimeout_(notReady);
					}
				}
				return;
			}
			IsReady = true;
			countdownTimer_ += Time.unscaledDeltaTime;
			float rest = Mathf.Max(0f, COUNTDOWN_TIME - countdownTimer_);
			sync.setRequestDisplayTime(rest);
			if (0f < rest)
			{
				return;
			}
			sync.requestSyncMainStatus((int)SyncStatus.Start);
			sync.requestUpdateGameProgress(Guid.NewGuid().ToString("N"), false, members.Select(m => long.Parse(m.Id)).ToArray());
		}

		private void fail()
		{
			IsError = true;
			if (null != onError_)
			{
				onError_();
			}
		}

		/// <summary>Back to a room that is neither checking nor starting; also after a battle and on leaving.</summary>
		public void reset()
		{
			IsReady = false;
			IsEnded = false;
			IsError = false;
			readyWaitTimer_ = 0f;
			countdownTimer_ = 0f;
			permit_ = null;
			onReadyTimeout_ = null;
			onError_ = null;
		}
	}
}

/*
 * A Unity sandbox screen that drives KtbWebSocket3 through relay login, room creation and joining,
 * messaging and disconnect. connect asks the relay login API for agent hosts, ports and cipher
 * values, stores them and opens the socket with them. createRoom and joinRoom first call the
 * matching lobby APIs, then hand the room id, and the slot when joining, to the socket. roomId_,
 * lobbyId_ and targetId_ are shared between the text fields and these actions, so they can be
 * typed in or filled in by createRoom. Every Unity log message is prepended to log_, which is
 * shown in a side panel.
 */
using System;
using System.Collections.Generic;
using Care.Library;
using Brarovik.KtbWebSocket;
using UniRx;
using UnityEngine;
using WebApi;
using WebApi.Decoder.Api.Matching;

namespace Sandbox
{
	public class KtbWebSocket3Test : MonoBehaviour
	{
		private KtbWebSocket3 ktbWebSocket_;

		private string userName_;

		private int clientId_;

		private string roomId_ = string.Empty;

		private string lobbyId_ = string.Empty;

		private string udpHost_;

		private int udpPort_;

		private string rpcHost_;

		private int rpcPort_;

		private string sid_;

		private string cipherKey_;

		private string cipherNonce_;

		private string macKey_;

		private string targetId_ = string.Empty;

		private string log_ = string.Empty;

		/// <summary>
		/// Set in Start; until then OnGUI draws nothing.
		/// </summary>
		private bool isSetup_;

		private void Awake()
		{
			// Removed again in OnDestroy, so the handler does not outlive this component.
			Application.logMessageReceived += handleLog;

			Care.Library.Logger.Enable();
			ktbWebSocket_ = new KtbWebSocket3();

			// Placeholder identity until Start replaces userName_ with Configs.UserId.
			clientId_ = 1;
			userName_ = clientId_.ToString();

			// Every socket event stream is subscribed with an empty handler, so these events reach
			// only the log.
			ktbWebSocket_.OnJoinMemberAsObservable().Subscribe(i => { });
			ktbWebSocket_.OnAddMemberAsObservable().Subscribe(i => { });
			ktbWebSocket_.OnRemoveMemberAsObservable().Subscribe(i => { });
			ktbWebSocket_.OnReceiveAsObservable().Subscribe(i => { });
			ktbWebSocket_.OnChatReceiveAsObservable().Subscribe(i => { });
			ktbWebSocket_.OnErrorAsObservable().Subscribe(i => { });
		}

		private void Start()
		{
			userName_ = Configs.UserId.ToString();
			isSetup_ = true;
		}

		private void OnDestroy()
		{
			Application.logMessageReceived -= handleLog;

			ktbWebSocket_.Dispose();
		}

		private void handleLog(string logString, string stackTrace, LogType type)
		{
			// Newest entry first; the text grows until the clear button empties it.
			log_ = logString + "\n" + log_;
		}

		private void connect()
		{
			Caller.api_relay_login(null, null, false)
				.Subscribe(
					r =>
					{
						// Only the first UDP and the first RPC agent are used.
						udpHost_ = r.Result.Agents.Udp[0].Host;
						udpPort_ = (int) r.Result.Agents.Udp[0].Port;
						rpcHost_ = r.Result.Agents.Rpc[0].Host;
						rpcPort_ = (int) r.Result.Agents.Rpc[0].Port;
						sid_ = r.Result.Cipher.SessionId;
						cipherKey_ = r.Result.Cipher.Key;
						cipherNonce_ = r.Result.Cipher.Nonce;
						macKey_ = r.Result.Cipher.MacKey;
						// Connects as Configs.UserId, not as the name typed into the field.
						ktbWebSocket_.connect(Configs.UserId.ToString(), rpcHost_, rpcPort_, udpHost_, udpPort_, sid_,
							cipherKey_, cipherNonce_, macKey_);
					});
		}

		private void createRoom()
		{
			var sendParams = new Dictionary<string, object>();
			// Fixed lobby parameters: one section id, zero ranges, not visible and not listable to
			// mutual follows.
			sendParams.Add("section_id", "update_quest_01_03_01");
			sendParams.Add("multi_level_range", 0);
			sendParams.Add("level_range", 0);
			sendParams.Add("visible", false);
			sendParams.Add("listable_mutual_follow", false);
			Caller.api_matching_create_lobby(sendParams, null, false)
				.Do(i =>
				{
					// The ids are stored before the room is created, so the text fields show them
					// even if createRoom fails.
					roomId_ = i.Result.Lobby.RoomId;
					lobbyId_ = i.Result.Lobby.LobbyId.ToString();
				})
				.SelectMany(i => ktbWebSocket_.createRoom(i.Result.Lobby.RoomId, 4))
				.Subscribe(_ => { });
		}

		private void joinRoom()
		{
			int lobbyId;
			// Does nothing unless a room id is set and the lobby id parses as an int; a lobby id
			// of "abc" is a silent no-op.
			if (!string.IsNullOrEmpty(roomId_) &&
			    int.TryParse(lobbyId_, out lobbyId))
			{
				var sendParams = new Dictionary<string, object>();
				sendParams["lobby_id"] = lobbyId;
				Caller.api_matching_join_lobby(sendParams, null, false)
					.SelectMany(r => ktbWebSocket_.joinRoom(roomId_, (int) r.Result.Lobby.SlotNumber))
					.Subscribe(_ => { });
			}
		}

		private void leaveRoom()
		{
			ktbWebSocket_.leaveRoom()
				.Subscribe(_ => { });
		}

		private void send()
		{
			// A fixed four-byte payload. Unlike sendReliable, send returns nothing to subscribe
			// to.
			var bytes = new byte[] { 0x05, 0x06, 0x07, 0x08 };
			ktbWebSocket_.send((string) null, 1234, bytes);
		}

		private void sendReliable()
		{
			var bytes = new byte[] { 0x05, 0x06, 0x07, 0x08 };
			ktbWebSocket_.sendReliable((string) null, 1234, bytes)
				.Subscribe(_ => { });
		}

		private void sendChat()
		{
			// The chat text is a fixed prefix followed by the current local time.
			ktbWebSocket_.sendChat("文字送る:" + DateTimeOffset.Now.ToString())
				.Subscribe(_ => { });
		}

		private void getRoomMembers()
		{
			ktbWebSocket_.getRoomMembers()
				.Subscribe(i => { i.ForEach(r => { }); });
		}

		private void kickUser()
		{
			// Skipped when no kick target has been typed.
			if (!string.IsNullOrEmpty(targetId_))
			{
				ktbWebSocket_.kickUser(targetId_)
					.Subscribe(_ => { });
			}
		}

		private void disconnect()
		{
			ktbWebSocket_.disconnect()
				.Subscribe(_ => { });
		}

		private void OnGUI()
		{
			if (!isSetup_)
			{
				return;
			}

			var fontHeight = 30f;

			GUILayout.BeginArea(new Rect(4, 0, 256, 720));
			GUILayout.Label("接続先 : ");
			var id = GUILayout.TextField(userName_, GUILayout.MinHeight(fontHeight))
				.Trim();
			int iId;
			// An edit is kept only if it parses as an int. Typing "12a" leaves userName_
			// unchanged, so the field reverts on the next frame.
			if (int.TryParse(id, out iId))
			{
				userName_ = iId.ToString();
				clientId_ = iId;
			}

			// Display only: the edited string is discarded, so changes never persist.
			GUILayout.TextField(string.Format("udp:{0}:{1}\nrpc:{2}:{3}", udpHost_, udpPort_, rpcHost_, rpcPort_),
				GUILayout.MinHeight(fontHeight)).Trim();

			GUILayout.Space(fontHeight * 0.25f);

			GUILayout.Label("ロビーId : ");
			// Trimmed on every frame, so leading or trailing spaces cannot be typed.
			lobbyId_ = GUILayout.TextField(lobbyId_, GUILayout.MinHeight(fontHeight)).Trim();
			GUILayout.Label("部屋Id : ");
			roomId_ = GUILayout.TextField(roomId_, GUILayout.MinHeight(fontHeight)).Trim();
			GUILayout.Label("キック対象 : ");
			targetId_ = GUILayout.TextField(targetId_, GUILayout.MinHeight(fontHeight)).Trim();

			GUILayout.Space(fontHeight * 0.25f);

			if (GUILayout.Button("接続", GUILayout.MinHeight(fontHeight)))
			{
				connect();
			}

			if (GUILayout.Button("部屋を作成", GUILayout.MinHeight(fontHeight)))
			{
				createRoom();
			}

			if (GUILayout.Button("部屋に入る", GUILayout.MinHeight(fontHeight)))
			{
				joinRoom();
			}

			if (GUILayout.Button("部屋から出る", GUILayout.MinHeight(fontHeight)))
			{
				leaveRoom();
			}

			if (GUILayout.Button("送信", GUILayout.MinHeight(fontHeight)))
			{
				send();
			}

			if (GUILayout.Button("送信保証", GUILayout.MinHeight(fontHeight)))
			{
				sendReliable();
			}

			if (GUILayout.Button("チャット", GUILayout.MinHeight(fontHeight)))
			{
				sendChat();
			}

			if (GUILayout.Button("部屋メンバー一覧", GUILayout.MinHeight(fontHeight)))
			{
				getRoomMembers();
			}

			if (GUILayout.Button("切断", GUILayout.MinHeight(fontHeight)))
			{
				disconnect();
			}

			GUILayout.EndArea();

			GUILayout.BeginArea(new Rect(270, 8, 400, 512));
			if (GUILayout.Button("ログクリア", GUILayout.MinHeight(fontHeight)))
			{
				log_ = string.Empty;
			}

			// The return value is ignored, which makes the log panel effectively read-only.
			GUILayout.TextField(log_, GUILayout.MinHeight(400));
			GUILayout.EndArea();
		}
	}
}

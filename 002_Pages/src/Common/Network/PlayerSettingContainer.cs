/*
 * Sends the local player's settings and keeps a per-slot view of every room member's settings.
 * checkUpdate builds the local packet from the first normal party unit, the user data and two
 * option flags. BufferSize and emit then write that packet with a size and code header whenever
 * BattlePlayerSlotNum is positive. deserialize stores each received packet by sender and by slot,
 * and updateParams rebuilds the user info, unit and flag arrays and the UserIds list from the slot
 * array, reporting whether anything changed. removeMember empties a slot, and IsRecieve tells
 * callers that the room view may have changed.
 */
using System;
using System.Collections.Generic;
using Brarovik.KtbWebSocket;
using RTC.Protocol;
using UnityEngine;

using Buf = RTC.Protocol.Buffer;

namespace Common.Network
{
	/// <summary>
	/// プレイヤー装備の送受信用コンテナ
	/// </summary>
	public class PlayerSettingContainer : ContainerBase
	{
		// 初期確保するプレイヤーの数
		const int MAX_PLAYER_NUM = 4;

		//自身のプレイヤーステータス
		private PlayerSettingPacket myStatus_;
		//プレイヤー情報
		private long[] userIds_ = null;


		//最後にデシリアライズされたフレーム
		private int lastDeserializeFrame_ = -1;


		/// <summary>
		/// Latest packet per sender id string; its count sets the length of UserIds.
		/// </summary>
		private Dictionary<string, PlayerSettingPacket> roomPlayerSettingList =
			new Dictionary<string, PlayerSettingPacket>();

		/// <summary>
		/// Sender id to its 1-based slot number, filled only when a received packet maps to a valid
		/// slot.
		/// </summary>
		private Dictionary<string, int> reversePlayerList_ =
			new Dictionary<string, int>();

		/// <summary>
		/// Slot-indexed packets, with index = slot number - 1; updateParams derives all the other
		/// per-slot arrays from this one.
		/// </summary>
		private PlayerSettingPacket[] roomPlayerSettings = new PlayerSettingPacket[ MAX_PLAYER_NUM ];
		private UserData.Unit[] roomPlayerUnitSettings_ = new UserData.Unit[MAX_PLAYER_NUM];
		private UserData.User[] userInfos_ = new UserData.User[ MAX_PLAYER_NUM ];
		private bool[] isAssistances_ = new bool[MAX_PLAYER_NUM];
		private bool[] isCompleteAssistances_ = new bool[MAX_PLAYER_NUM];

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerSettingContainer(char code) : base(code)
        {
			myStatus_ = new PlayerSettingPacket();
			
        }

        /// <summary>
        /// ユーザーIDのリストを返す
        /// </summary>
        public long[] UserIds { get { return userIds_; } }
		public UserData.Unit[] RoomPlayerSettings { get { return roomPlayerUnitSettings_; } }
		public UserData.User[] UserInfos { get { return userInfos_; } }
		public bool[] IsAssistances { get { return isAssistances_; } }
		public bool[] IsCompleteAssistances { get { return isCompleteAssistances_; } }

		//自身のプレイヤーステータスを返す
		public PlayerSettingPacket MyStatus { get { return myStatus_; } }
        /// <summary>
        /// IDリストを初期化する
        /// </summary>
        public override void clear()
        {
			roomPlayerSettingList.Clear();
			reversePlayerList_.Clear();
			// Only the packet and unit settings are reset. The other per-slot arrays keep their previous
			// values until updateParams runs.
			for( int j = 0; j < MAX_PLAYER_NUM; ++j)
			{
				roomPlayerSettings[j] = null;
				roomPlayerUnitSettings_[j] = null;
			}
        }

		public bool IsRecieve
		{
			get;
			private set;
		}
        
        /// <summary>
        /// Returns false and leaves MyStatus unchanged when not in a room, when there are no battle
        /// slots, or when the first normal party or its first unit is absent; otherwise it
        /// refreshes MyStatus for the next emit.
        /// </summary>
        public bool checkUpdate()
        {
            // オフラインだったらこのコンテナは更新しない
            if ( !Synchronizer2.Instance.IsInRoom )
            {
                return false;
            }
            int num = Synchronizer2.BattlePlayerSlotNum;
            if ( num <= 0 )
            {
                return false;
            }

	        //デッキ情報取得
	        UserData.Party playingParty 						= UserStatus.Instance.partySetting.getParty( UserData.PlayerParty.Mode.Normal, 0 );
	        if ( playingParty == null )
	        {
                return false;
	        }
	        UserData.Unit unit									= playingParty.getPlayerSetting( 0 );
            if (unit == null)
            {
                return false;
            }
	        unit												= UserStatus.Instance.partySetting.getParty( UserData.PlayerParty.Mode.Normal, 0 ).getPlayerSetting( 0 );
	        long playerId;
	        // If UserName does not parse as a number, TryParse sets playerId to 0, and that 0 is
	        // written into the unit.
	        Int64.TryParse(Synchronizer2.Instance.UserName, out playerId);
	        //※テスト用。必ず自分のIDが反映されるようにしておく
	        unit.playerId										= playerId;

			//操作補助フラグの取得
			bool isAssistance									= Config.OptionParameters.Instance.IsBattleOperationAssistance.Value;
			//完全操作フラグの取得
			bool isCompleteAssistance							= Config.OptionParameters.Instance.IsCompleteBattleOperation.Value;
			//自身のプレイヤーステータス
			myStatus_.setup(
				UserStatus.Instance.userData.UserId,
				UserStatus.Instance.userData.Name,
				(Int16)UserStatus.Instance.userData.Level,
				(Int16)UserStatus.Instance.userData.MultiLevel,
				UserStatus.Instance.userData.Title,
				isAssistance,
				isCompleteAssistance,
				unit
			);
			return true;
        }
        public bool IsUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// 送信しようとしてるバイト列のサイズを返す
        /// </summary>
        public override int BufferSize
        {
            // Zero when there are no battle slots, so emit writes nothing; otherwise the header
            // plus the packet size as last set up.
            get
            {
                // オフラインだったらこのコンテナは更新しない
                int num = Synchronizer2.BattlePlayerSlotNum;
                if ( num <= 0 )
                {
                    return 0;
                }
				return HEADER_SIZE+myStatus_.Size;
            }
        }

        /// <summary>
        /// プレイヤー情報のリストをパケットに変換して送信ストリームに送り出す
        /// </summary>
        public override int emit(ref Packer packer)
        {
            // オフラインだったらこのコンテナは更新しない
            int num = Synchronizer2.BattlePlayerSlotNum;
            if ( num <= 0 )
            {
                return 0;
            }

            // 送信パケットサイズを計算する
            int bufferSize = BufferSize;
            // 送信パケットのサイズが0なら送信データなし
            if ( 0 == bufferSize )
            {
                return 0;
            }

            // The size field covers the header as well as the packet body, matching the value emit
            // returns.
            packer.write((Int16)BufferSize);
			packer.write(code_);
			myStatus_.pack(ref packer);

            return bufferSize;
        }

		/// <summary>
		/// Prunes roomPlayerSettingList before a new packet is stored. Entries with the incoming
		/// packet's UserId are dropped, so the fresh copy replaces them under the sender key.
		/// Entries whose UserId matches no member Id in the synchronizer's member list are also
		/// dropped.
		/// </summary>
		private void doubleCheck( PlayerSettingPacket packet )
		{
			List<string> deleteIds = new List<string>();

			long userId = packet.UserId;
			Synchronizer2 sync = Synchronizer2.Instance;
			List<KtbWebSocket3.Member> members = sync.MemberList;
			foreach ( KeyValuePair<string, PlayerSettingPacket> p in roomPlayerSettingList )
			{
				PlayerSettingPacket r = p.Value;
				if ( r.UserId == userId )
				{
					deleteIds.Add( p.Key );
				}
				else
				{
					int findIndex = -1;
					for( int i = 0; i < members.Count; ++i )
					{
						if ( members[i].Id == r.UserId.ToString() )
						{
							findIndex = i;
							break;
						}
					}
					if( findIndex == -1 )
					{
						deleteIds.Add( p.Key );
					}
				}
			}

			for ( int j = 0; j < deleteIds.Count; ++j )
			{
				roomPlayerSettingList.Remove( deleteIds[j] );
			}
		}

        /// <summary>
        /// 受信バイト配列をデシリアライズしてプレイヤー情報リストに加える
        /// </summary>
        public override bool deserialize( Synchronizer2 sync, NetCommand command )
        {
			// Only a zero-length message array is skipped here; otherwise decoding starts at
			// command.startOffset.
			if ( 0 == command.message.Length )
			{
	            return true;
			}
            Packer unpacker = new Packer(command.message, command.startOffset);
			PlayerSettingPacket status = new PlayerSettingPacket();
			status.unpack(ref unpacker);

			//OnJoinUserの取りこぼし対策
			doubleCheck( status );

			string userId = command.sender;
			roomPlayerSettingList[userId] = status;

			int slotNum = -1;
			WebSocketServer server = WebSocketServer.Instance;
			if ( null != server )
			{
				slotNum = server.Id2Slot( status.Unit.playerId.ToString() );
			}

			// Slots are 1-based: slot 1 goes to index 0 and slot 4 to index 3. A slot of -1 (no
			// server instance) or 0 leaves the slot array untouched.
			if ( roomPlayerSettings.Length >= slotNum && slotNum > 0 )
			{
				roomPlayerSettings[slotNum-1] = status;
				reversePlayerList_[userId] = slotNum;
			}

			//フレームごとにリセート。
			if ( lastDeserializeFrame_ != Time.frameCount )
			{
				IsRecieve = false;
				lastDeserializeFrame_ = Time.frameCount;
			}
			
			IsRecieve |= updateParams();
			
			return true;
		}

		/// <summary>
		/// パケットからプレイヤーサーバーの設定用データにアップデートを行う。
		/// </summary>
		private bool updateParams()
		{
			// A slot counts as changed when it gets a packet but had no user info, when its unit
			// hash differs from the stored unit, or when a previously filled slot becomes empty; a
			// slot holding hash A that receives hash B, for example, sets sendUpdate.
			bool sendUpdate = false;
			
			//プレイヤー情報更新
			for( int i = 0; i < MAX_PLAYER_NUM; ++i )
			{
				PlayerSettingPacket p = roomPlayerSettings[i];
				UserData.Unit u = roomPlayerUnitSettings_[i];
				if ( p != null )
				{
					UserData.User user = new UserData.User();
					user.updateParams( p );
					if ( userInfos_[i] == null || (u!= null && p.Unit.hash != u.hash ))
					{
						sendUpdate = true;
					}
					userInfos_[i] = user;
					roomPlayerUnitSettings_[i] = p.Unit;
					isAssistances_[i] = p.IsAssistance;
					isCompleteAssistances_[i] = p.IsCompleteAssistance;
				}
				else
				{
					if ( userInfos_[i] != null || u != null )
					{
						sendUpdate = true;
					}
					userInfos_[i] = null;
					roomPlayerUnitSettings_[i] = null;
					isAssistances_[i] = false;
					isCompleteAssistances_[i] = false;
				}
			}

			//プレイヤー情報更新
			userIds_ = new long[roomPlayerSettingList.Count];
			int index = 0;
			if ( index < userIds_.Length )
			{
				for ( int i = 0; i < MAX_PLAYER_NUM; ++i )
				{
					PlayerSettingPacket p = roomPlayerSettings[i];
					if ( p != null )
					{
						userIds_[index] = p.UserId;
						++index;
						if ( index >= roomPlayerSettingList.Count )
						{
							break;
						}
					}
				}
			}
			return sendUpdate;
		}


        /// <summary>
        /// メンバーを追加したときに呼ばれる
        /// </summary>
        public override bool addMember(string userId)
        {
			// A join only flags IsRecieve; the new member's slot is filled when its packet
			// arrives.
			IsRecieve = true;
			return true;
        }

        /// <summary>
        /// メンバーをリストから削除したときに呼ばれる
        /// </summary>
        public override bool removeMember(string userId)
        {
			bool sendUpdate = false;

			int slotNum = -1;
			WebSocketServer server = WebSocketServer.Instance;
			if ( null != server )
			{
				slotNum = server.Id2Slot( userId );
			}
			// The slot is found from the user id through the server, not from reversePlayerList_,
			// and updateParams runs only when a valid slot was cleared.
			if ( roomPlayerSettings.Length >= slotNum && slotNum > 0 )
			{
				roomPlayerSettings[slotNum-1] = null;
				sendUpdate = true;
			}
			if ( roomPlayerSettingList.ContainsKey( userId ) )
			{
				roomPlayerSettingList.Remove( userId );
			}

			if ( reversePlayerList_.ContainsKey( userId ) )
			{
				reversePlayerList_.Remove( userId );
			}
			
			if ( sendUpdate )
			{
				updateParams();
			}
			
			IsRecieve = true;
			return sendUpdate;
        }
    }
}

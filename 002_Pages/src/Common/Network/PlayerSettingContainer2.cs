/*
 * Sends the local player's settings and waits until every room member has confirmed the latest
 * version. requestUpdate raises IsUpdate and increments uniqueId_; checkUpdate then stamps
 * MyStatus with that id, and emit writes it on each call. A receiving peer stores the packet by
 * sender and slot, then queues a confirmation echoing the sender's id and uniqueId, which
 * emitConfirm writes under confirmCode_. deserializeConfirm records the versions echoed back to
 * this user per sender, and IsUpdate is cleared once isSameAllSync sees the current uniqueId_ from
 * every member. An optional callback runs when the room view changes.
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
	public class PlayerSettingContainer2 : ContainerBase
	{
		// 初期確保するプレイヤーの数
		const int MAX_PLAYER_NUM = 4;

		//自身のプレイヤーステータス
		private PlayerSettingPacket myStatus_ = new PlayerSettingPacket();
		//プレイヤー情報
		private long[] userIds_ = null;

		/// <summary>
		/// Version stamp for the local status: incremented by requestUpdate, reset to 0 by clear,
		/// and compared with the values members echo back.
		/// </summary>
		uint uniqueId_ = 0;

		private Dictionary<string, PlayerSettingPacket> roomPlayerSettingList =
			new Dictionary<string, PlayerSettingPacket>();

		private Dictionary<string, int> reversePlayerList_ =
			new Dictionary<string, int>();

		private PlayerSettingPacket[] roomPlayerSettings = new PlayerSettingPacket[ MAX_PLAYER_NUM ];
		private UserData.Unit[] roomPlayerUnitSettings_ = new UserData.Unit[MAX_PLAYER_NUM];
		private UserData.User[] userInfos_ = new UserData.User[ MAX_PLAYER_NUM ];
		private bool[] isAssistances_ = new bool[MAX_PLAYER_NUM];
		private bool[] isCompleteAssistances_ = new bool[MAX_PLAYER_NUM];

		/// <summary>
		/// Invoked after a received packet changes the room view and whenever a member joins or
		/// leaves; clear and setRecieveCallback(null) both remove it.
		/// </summary>
		Action recieveCallback_ = null;

		/// <summary>
		/// Data-type code that emitConfirm writes ahead of the confirmation records.
		/// </summary>
		char confirmCode_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerSettingContainer2(char code,char confirmCode) : base(code)
        {
			confirmCode_ = confirmCode;
        }		

        /// <summary>
        /// IDリストを初期化する
        /// </summary>
        public override void clear()
        {
			// Resets the version together with all slot data, pending confirmations and received
			// confirmations; IsUpdate itself is not changed here.
			uniqueId_ = 0;
			
			roomPlayerSettingList.Clear();
			reversePlayerList_.Clear();
			for( int j = 0; j < MAX_PLAYER_NUM; ++j)
			{
				roomPlayerSettings[j] = null;
				roomPlayerUnitSettings_[j] = null;
				userInfos_[j] = null;
				isAssistances_[j] = false;
				isCompleteAssistances_[j] = false;
			}

			recieveConfirmList_.Clear();
			sendStockList_.Clear();
			recieveCallback_ = null;
        }
        
        public bool checkUpdate()
        {
			// オフラインだったらこのコンテナは更新しない
			if ( !Synchronizer2.Instance.IsInRoom )
			{
			    return false;
			}
			// MyStatus is rebuilt only while an update is pending, that is between requestUpdate
			// and full confirmation, and the packet carries uniqueId_ so that receivers can echo
			// it back.
			if ( !IsUpdate )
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
				unit,
				uniqueId_
			);
			return true;
        }

		//update周期を送る
		public void requestUpdate()
		{
			// Each call starts a new version. If members have confirmed 3, for example, this makes
			// uniqueId_ 4, and IsUpdate stays true until each member echoes 4.
			IsUpdate = true;
			++uniqueId_;
		}

		//命令の更新を行う
		public bool IsUpdate
		{
			get;
			private set;
		}

        /// <summary>
        /// 送信しようとしてるバイト列のサイズを返す
        /// </summary>
        public override int BufferSize
        {
            get
            {
                // オフラインだったらこのコンテナは更新しない
                int num = Synchronizer2.BattlePlayerSlotNum;
                // Zero when there are no battle slots, so emit then writes nothing.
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

            packer.write((Int16)bufferSize);
			packer.write(code_);
			myStatus_.pack(ref packer);

            return bufferSize;
        }


		/// <summary>
		/// Removes entries that share the packet's UserId or whose UserId matches no current member
		/// Id; with no packet, the id compared is 0.
		/// </summary>
		private void doubleCheck( PlayerSettingPacket packet = null)
		{
			List<string> deleteIds = new List<string>();

			long userId = 0;
			if ( null != packet )
			{
				userId = packet.UserId;
			}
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
			if ( 0 == command.size  )
			{
	            return true;
			}

            Packer unpacker = new Packer(command.message,command.startOffset);
			PlayerSettingPacket status = new PlayerSettingPacket();
			status.unpack(ref unpacker);


			// The confirmation is keyed by the sender and carries the version the sender stamped,
			// so the sender can tell which version this peer holds.
			addConfirmPacket( command.sender ,status.uniqueId );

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

			// Slots are 1-based, so slot 2 maps to index 1; a slot of -1 (no server instance) or
			// one outside 1..4 leaves the arrays unchanged.
			if ( roomPlayerSettings.Length >= slotNum && slotNum > 0 )
			{
				roomPlayerSettings[slotNum-1] = status;
				reversePlayerList_[userId] = slotNum;
			}

			bool sendUpdate= updateParams();

			// The callback fires only when updateParams reports a change, so a repeated packet
			// with the same unit hash for an already filled slot does not trigger it.
			if ( sendUpdate && null != recieveCallback_ )
			{
				recieveCallback_();
			}
			
			return true;
		}

		/// <summary>
		/// パケットからプレイヤーサーバーの設定用データにアップデートを行う。
		/// </summary>
		private bool updateParams()
		{
			// A slot counts as changed when it gains a packet without previous user info, when its
			// unit hash differs from the stored unit, or when it loses a previously filled entry.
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
			// Notifies listeners and starts a new version, so the joining member receives the
			// current status and must confirm it.
			if ( null != recieveCallback_ )
			{
				recieveCallback_();
			}

			requestUpdate();

			return true;
        }

        /// <summary>
        /// メンバーをリストから削除したときに呼ばれる
        /// </summary>
        public override bool removeMember(string userId)
        {
			// The member's echoed version is discarded along with its settings.
			if ( recieveConfirmList_.ContainsKey( userId ) )
			{
				recieveConfirmList_.Remove(userId);
			}

			bool sendUpdate = false;

			if ( roomPlayerSettingList.ContainsKey( userId ) )
			{
				roomPlayerSettingList.Remove( userId );
			}

			if ( reversePlayerList_.ContainsKey( userId ) )
			{
				// The slot comes from reversePlayerList_, so only a member whose packet was placed
				// in a valid slot clears one; stored slot numbers outside 1..MAX_PLAYER_NUM clear
				// nothing.
				int slotNum = reversePlayerList_[userId];
				if ( slotNum > 0 && slotNum <= MAX_PLAYER_NUM )
				{
					roomPlayerSettings[slotNum-1] = null;
					roomPlayerUnitSettings_[slotNum-1] = null;
					userInfos_[slotNum-1] = null;
					isAssistances_[slotNum-1] = false;
					isCompleteAssistances_[slotNum-1] = false;
					sendUpdate = true;
				}
				reversePlayerList_.Remove( userId );
			}

			if ( sendUpdate )
			{
				updateParams();
			}

			// The callback runs on every removal, even when no slot was cleared.
			if ( null != recieveCallback_ )
			{
				recieveCallback_();
			}

			return sendUpdate;
        }

		public PlayerSettingPacket MyStatus { get { return myStatus_; } }
        /// <summary>
        /// ユーザーIDのリストを返す
        /// </summary>
        public long[] UserIds { get { return userIds_; } }
		public UserData.Unit[] RoomPlayerSettings { get { return roomPlayerUnitSettings_; } }
		public UserData.User[] UserInfos { get { return userInfos_; } }
		public bool[] IsAssistances { get { return isAssistances_; } }
		public bool[] IsCompleteAssistance { get { return isCompleteAssistances_; } }

		public char ConfirmCode
        {
            get { return confirmCode_; }
        }

        /// <summary>
        /// メンバーに送る送信予約リスト
        /// </summary>
		private Dictionary<string,PlayerSettingConfirmPacket> sendStockList_ = 
			new Dictionary<string,PlayerSettingConfirmPacket>();

		// アップデートの確認を行う
		public bool IsUpdateConfirm
		{
			get
			{
				return 0 != sendStockList_.Count;
			}
		}
		public int BufferSizeConfirm
		{
			get
			{
				int size = 0;
				if ( IsUpdateConfirm ) {
					// With three pending confirmations, for example, the size is 3 * FixSize +
					// HEADER_SIZE: one header for the whole batch.
					size  = PlayerSettingConfirmPacket.FixSize * sendStockList_.Count+HEADER_SIZE;
				}
				return size;
			}
		}

        /// <summary>
        /// 送信リクエストをリストに加える。
        /// </summary>
		private void addConfirmPacket( long uid, uint uniqueId )
		{
			string dicId = uid.ToString();
			// One pending confirmation per sender: if a sender's packets with versions 3 and 4
			// both arrive before emitConfirm, only one record is sent, and it echoes 4.
			if ( false == sendStockList_.ContainsKey( dicId ) )
			{
				PlayerSettingConfirmPacket packet = new PlayerSettingConfirmPacket( uid ,uniqueId );
				sendStockList_.Add(uid.ToString() , packet );
			}
			else
			{
				//UserId以外更新する
				sendStockList_[dicId].uid = uniqueId;
			}
		}
		private void addConfirmPacket( string userId, uint uniqueId )
		{
			long uid = 0;
			// A sender id that does not parse yields 0 as the user id in the record.
			Int64.TryParse( userId, out uid );
			addConfirmPacket( uid, uniqueId );
		}

        /// <summary>
        /// 送信リクエストリストをパケットに変換して送信ストリームに送り出す
        /// </summary>
		public int emitConfirm( ref Packer packer)
        {
			// When there are no battle slots, this returns before clearing, so pending
			// confirmations stay queued for a later call.
			if ( 0 == sendStockList_.Count )
			{
				return 0;
			}

            // オフラインだったらこのコンテナは更新しない
            int num = Synchronizer2.BattlePlayerSlotNum;
            if ( num <= 0 )
            {
                return 0;
            }

            // 送信パケットサイズを計算する
            int bufferSize = BufferSizeConfirm;
            // 送信パケットのサイズが0なら送信データなし
            if ( 0 == bufferSize )
            {
                return 0;
            }

            // One size field and confirmCode_ precede all records, which follow back to back at
            // FixSize each; the queue is then emptied.
            packer.write((Int16)bufferSize);
			packer.write( confirmCode_ );
			foreach( PlayerSettingConfirmPacket cp in  sendStockList_.Values ){
				cp.pack(ref packer);
			}
			sendStockList_.Clear();
            return bufferSize;
        }




		/// <summary>
		/// 受信済みの確認用リスト
		/// </summary>
		private Dictionary<string,uint> recieveConfirmList_ = 
			new Dictionary<string,uint>();

		//全メンバー取得できているか調べる
		public bool isSameAllSync()
		{
			// Walks the server's member list and stops at the first member that is unknown
			// (registering it with version 0) or whose last echoed version differs from uniqueId_;
			// an empty list counts as synchronized.
			List<KtbWebSocket3.Member> memberList = WebSocketServer.Instance.MemberList;
			for( int i = 0; i < memberList.Count ; ++i)
			{
				string userId = memberList[i].Id;
				//新しいメンバーのはず
				if ( !recieveConfirmList_.ContainsKey( userId ) )
				{
					recieveConfirmList_.Add( userId , 0 );
					return false;
				}
				//同期取れてない
				if( recieveConfirmList_[userId] != uniqueId_ )
				{
					return false;
				}
			}
			return true;
		}

        /// <summary>
        ///  受信バイト配列をデシリアライズして同期確認リストに加える
        /// </summary>
        public bool deserializeConfirm( Synchronizer2 sync, NetCommand command )
        {
			if ( 0 == command.size  )
			{
	            return true;
			}

			if ( !WebSocketServer.Instance.isExistRoomMember(command.sender) )
			{
				return true;
			}
			
			Packer unpacker = new Packer(command.message,command.startOffset);
			PlayerSettingConfirmPacket confirmPacket = new PlayerSettingConfirmPacket();
			// The record count is the command size divided by FixSize, with any remainder ignored;
			// a size of 2 * FixSize, for example, yields two records, read in turn into one reused
			// packet object.
			int num = command.size / PlayerSettingConfirmPacket.FixSize;

			for ( int i = 0; i < num ; ++i)
			{
				confirmPacket.unpack( ref unpacker );
				string uid = confirmPacket.userId.ToString();
				// Records not addressed to this user are skipped, and later records in the
				// command are still processed.
				if ( uid != sync.UserName )
				{
					continue;
				}
				if ( recieveConfirmList_.ContainsKey( command.sender ) ) {
					//既存なら更新
					recieveConfirmList_[command.sender] = confirmPacket.uid;
				} else {
					recieveConfirmList_.Add( command.sender , confirmPacket.uid );
				}
			}

			// Only a pending update can be finished here; once every member echoes the current
			// version, IsUpdate drops and checkUpdate stops rebuilding the status.
			if ( IsUpdate && isSameAllSync() ) {
				IsUpdate = false;
			}
            return true;
        }

		/// <summary>
		/// Passing nothing, or null, removes the callback.
		/// </summary>
		public void setRecieveCallback( Action callback = null )
		{
			recieveCallback_ = callback;
		}
    }
}

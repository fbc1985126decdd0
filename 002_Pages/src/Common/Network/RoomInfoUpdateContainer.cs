namespace Common.Network {
	using System;
	using System.Collections.Generic;
	using RTC.Protocol;
    using static Brarovik.KtbWebSocket.KtbWebSocket3;

	/// <summary>
	/// Tracks one room-info update round: the host sends a numbered update, every member echoes
	/// that number back, and the sync callback fires once all members match.
	/// </summary>
	public class RoomInfoUpdateContainer {

        /// <summary>
		/// ホストのコードです.
		/// </summary>
		private char hostCode_ = '\0';

		/// <summary>
		/// クライアントのコードです.
		/// </summary>
		private char clientCode_ = '\0';

		/// <summary>
		/// ユニークIDです.
		/// </summary>
		private int uid_ = 0;

		/// <summary>
		/// 最後に受信したユニークIDです.
		/// </summary>
		private int lastUid_ = -1;

		/// <summary>
		/// 送信準備中ならtrueです.
		/// </summary>
		private bool isUpdateSendHost_ = false;

		/// <summary>
		/// ホスト受信中ならtrueです.
		/// </summary>
		private bool isUpdateRecieveHost_ = false;

		/// <summary>
		/// クライアント送信中ならtrueです.
		/// </summary>
		private bool isUpdateSendClient_ = false;

        /// <summary>
		/// 送信データです.
		/// </summary>
		private RoomInfoUpdatePacket settingHost_ = new RoomInfoUpdatePacket();

        /// <summary>
		/// 受信した人リストとデータです
		/// キー：ID、値：受信データ.
		/// </summary>
		private Dictionary<string, RoomInfoUpdatePacket> recieveList_ = new Dictionary<string, RoomInfoUpdatePacket>();

        /// <summary>
		/// 受信ホストデータです.
		/// </summary>
		private RoomInfoUpdatePacket recieveHost_ = new RoomInfoUpdatePacket();

        /// <summary>
		/// 送信クライアントデータです.
		/// </summary>
		private RoomInfoUpdatePacket settingClient_ = new RoomInfoUpdatePacket();

        /// <summary>
		/// 同期時のコールバック関数です.
		/// </summary>
		private System.Action syncCallback_ = null;

		/// <summary>
		/// 受信時のコールバック関数です.
		/// </summary>
		private System.Action recieveCallback_ = null;
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="hostCode">ホスト側コード.</param>
        /// <param name="clientCode">クライアント側コード.</param>
        public RoomInfoUpdateContainer(char hostCode, char clientCode) {
			hostCode_ = hostCode;
			clientCode_ = clientCode;
			// Resets uid_ to 0 and lastUid_ to -1, so the first host update (uid 0) always counts
			// as new on receipt.
			clear();
		}		

		public void clear() {
			isUpdateSendHost_ = false;
			isUpdateRecieveHost_ = false;
			isUpdateSendClient_ = false;
			settingHost_.clear();
            recieveHost_.clear();
			settingClient_.clear();
			recieveList_.Clear();
			syncCallback_ = null;
			recieveCallback_ = null;
			uid_ = 0;
			lastUid_ = -1;
		}

		/// <summary>
		/// ホスト側が更新中かどうかを取得します.
		/// </summary>
		/// <value>送信準備中ならtrue.</value>
		public bool IsUpdateSendHost {
			get { return isUpdateSendHost_; }
		}

		/// <summary>
		/// クライアント側が更新中かどうかを取得します.
		/// </summary>
		/// <value>クライアント送信中ならtrue.</value>
		public bool IsUPdateSendClient {
			get { return isUpdateSendClient_; }
		}

		/// <summary>
		/// ホスト側から問い合わせが来たら更新を送るためのフラグ.
		/// </summary>
		/// <value>請求があったらtrue.</value>
		public bool IsUpdateRecieveHost {
			get { return isUpdateRecieveHost_; }
			set { isUpdateRecieveHost_ = value; }
		}

		/// <value>The recieve room setting.</value>
		public RoomInfoUpdatePacket RecieveRoomSetting {
			get { return recieveHost_; }
		}

		/// <summary>
		/// バッファサイズを取得する.
		/// </summary>
		/// <value>バッファサイズ</value>
		public int BufferSize
        {
            get {
				int size = 0;
				if(isUpdateSendHost_) {
					// Each record is a 2-byte short length, a 1-byte code, then the payload; e.g.
					// a 10-byte payload takes 13 bytes.
					size += (ContainerBase.HEADER_SIZE + settingHost_.Size);
				}
				if(isUpdateSendClient_) {
					size += (ContainerBase.HEADER_SIZE + settingClient_.Size);
				}
				return size;
			}
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void setup() {
		}

		/// <summary>
		/// 送信バッファ.
		/// </summary>
		/// <param name="packer">コンテナで使用するパッカー.</param>
		/// <returns>使用したバッファの数.</returns>
		public virtual int emit(ref Packer packer) {
			// Computed before any flag is cleared, so the returned size covers every record
			// written below.
			int size = BufferSize;
			if(size == 0) {
				return 0;
			}

			// isUpdateSendHost_ is left set, so the host resends the same update every emit until
			// checkSync succeeds.
			if(isUpdateSendHost_) {
				packer.write((short)(settingHost_.Size + ContainerBase.HEADER_SIZE));
				packer.write(hostCode_);
				settingHost_.pack(ref packer);
			}

			if(isUpdateSendClient_) {
				packer.write((short)(settingClient_.Size + ContainerBase.HEADER_SIZE));
				packer.write(clientCode_);
				settingClient_.pack(ref packer);
				// The client echo goes out once per host packet; the next deserializeHost sets it
				// again.
				isUpdateSendClient_ = false;
			}

			return size;
		}

		/// <summary>
		/// Deserializeの手前で行う
		/// ホストからのデータ受信.
		/// </summary>
		/// <param name="command">受信データ</param>
		public bool deserializeHost(Synchronizer2 sync, NetCommand command) {
			if(command.size == 0) {
				return true;
			}
			Packer packer = new Packer(command.message, command.startOffset);
			recieveHost_.unpack(ref packer);
			// Only a change of uid raises isUpdateRecieveHost_, so the resent copies of one update
			// are not treated as new.
			if(lastUid_ != recieveHost_.uid) {
				lastUid_ = recieveHost_.uid;
				isUpdateRecieveHost_ = true;
			}			

			// Compares with the previously echoed uid, so the receive callback runs once per new
			// update, not on every resend.
			if(settingClient_.uid != recieveHost_.uid) {
				if(recieveCallback_ != null) {
					recieveCallback_();
				}
			}
			// Echoing the host's uid back is what checkSync on the host counts as an
			// acknowledgement.
			settingClient_.uid = recieveHost_.uid;
			isUpdateSendClient_ = true;

            return true;
		}

		/// <summary>
		/// Deserializeの手前で行う
		/// クライエントからのデータ受信.
		/// </summary>
		/// <param name="command">受信データ</param>
		public bool deserializeClient(Synchronizer2 sync, NetCommand command) 
        {
			if(command.size == 0) {
				return true;
			}

			Packer packer = new Packer(command.message, command.startOffset);
			// 送信ユーザをプレイヤー一覧から検索
			if(recieveList_.ContainsKey(command.sender)) {
                RoomInfoUpdatePacket reciever = recieveList_[command.sender];
				// Unpacks into the existing entry, overwriting that member's last reported uid.
				reciever.unpack(ref packer);
			} else {
				// いないプレイヤーからなら、情報を確保
                RoomInfoUpdatePacket reciever = new RoomInfoUpdatePacket();
				reciever.unpack(ref packer);
                recieveList_[command.sender] = reciever;
			}

			if(isUpdateSendHost_) {
				// Checked only while an update is pending, so late echoes after completion fire
				// nothing.
				bool isSync = checkSync();
				if(isSync) {
					// send finish
					System.Action callback = syncCallback_;
					isUpdateSendHost_ = false;
					// Cleared before the call, so a callback that calls requestUpdate keeps its new
					// callback.
					syncCallback_ = null;
					if(callback != null) {
						callback();
					}
				}
			}

			return true;
		}

		/// <summary>
		/// 同期チェック.
		/// </summary>
		/// <returns>ルーム設定の送信に成功したらtrue.</returns>
		private bool checkSync() {
			// Compares against the uid of the round the host sent, so echoes of an older round
			// do not count.
			List<Member> list = Synchronizer2.Instance.MemberList;
			if(list == null || recieveHost_ == null || recieveList_ == null) {
				return false;
			}

			// 全プレイヤーのルーム設定が更新されたらtrue
			// クライアント送信は一旦無視
			bool isSync = true;
			int uid = settingHost_.uid;
			for(int i = 0; i < list.Count; i++) {
				string userId = list[i].Id;
				// A member with no entry yet, or one still echoing an older uid, holds the round
				// open; an empty member list syncs at once.
				if(!recieveList_.ContainsKey(userId) || uid != recieveList_[userId].uid) {
					isSync = false;
					break;
				}
			}

			return isSync;
		}

		/// <summary>
		/// ルーム情報の更新を請求.
		/// </summary>
		/// <param name="callback">更新後コールバック.</param>
		public bool requestUpdate(Action callback = null) {
			// Only one round at a time; a second request returns false until the current one
			// syncs.
			if(isUpdateSendHost_) {
				return false;
			}

			// Post-increment: the first request sends uid 0, the next 1.
			settingHost_.uid = uid_++;

			isUpdateSendHost_ = true;
			syncCallback_ = callback;
			return true;
		}

		public bool registRecieveCallback(Action callback = null) {
            recieveCallback_ = callback;
            return true;
		}

		public bool addMember(string userId) {
			return true;
		}

		public bool removeMember(string userId) {
			if (recieveList_.ContainsKey(userId)) {
                // Dropping a departed member's entry; checkSync iterates the member list, not this
                // dictionary.
                recieveList_.Remove(userId);
			}
			return true;
		}
	}
}

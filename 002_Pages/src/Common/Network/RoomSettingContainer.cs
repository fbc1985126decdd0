/*
 * Keeps one room-settings exchange between the host and every client in step, using a uid per
 * round. On the host, requestUpdateRoomSetting gives settingHost_ the next uid and sets
 * isUpdateSendHost_, and emit then writes the host packet on every call. A client's
 * deserializeHost stores that packet in recieveHost_, copies its uid into settingClient_ and
 * queues settingClient_ for its next emit as an echo. The host's deserializeClient files each echo
 * by sender in recieveList_. Once checkSync finds the current uid from every member in the member
 * list, the round ends and the callback runs.
 */
namespace Common.Network {
	using System.Collections.Generic;
	using RTC.Protocol;
  using static Brarovik.KtbWebSocket.KtbWebSocket3;

	public class RoomSettingContainer {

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
		private int nowCount_ = 0;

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
		private RoomSettingHostPacket settingHost_ = new RoomSettingHostPacket();

		/// <summary>
		/// 受信ホストデータです.
		/// </summary>
		private RoomSettingHostPacket recieveHost_ = new RoomSettingHostPacket();

		/// <summary>
		/// 送信クライアントデータです.
		/// </summary>
		private RoomSettingClientPacket settingClient_ = new RoomSettingClientPacket();

		/// <summary>
		/// 受信した人リストとデータです
		/// キー：ID、値：受信データ.
		/// </summary>
		private Dictionary<string, RoomSettingClientPacket> recieveList_ = new Dictionary<string, RoomSettingClientPacket>();

		/// <summary>
		/// 同期時のコールバック関数です.
		/// </summary>
		/// <param name="callback">ルームの設定.</param>
		public delegate void RoomUpdateFunc(RoomSettingHostPacket callback);

		/// <summary>
		/// 同期時のコールバック関数です.
		/// </summary>
		private RoomUpdateFunc syncCallback_ = null;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="hostCode">ホスト側コード.</param>
		/// <param name="clientCode">クライアント側コード.</param>
		public RoomSettingContainer(char hostCode, char clientCode) {
			hostCode_ = hostCode;
			clientCode_ = clientCode;
			clear();
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void clear() {
			// Setting nowCount_ back to 0 means the next round is numbered 0 again, and lastUid_
			// of -1 makes the first host uid received afterwards count as new.
			nowCount_ = 0;
			isUpdateSendHost_ = false;
			isUpdateRecieveHost_ = false;
			isUpdateSendClient_ = false;
			settingHost_.clear();
			settingClient_.clear();
			recieveList_.Clear();
			syncCallback_ = null;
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
		public RoomSettingHostPacket RecieveRoomSetting {
			get { return recieveHost_; }
		}

        /// <summary>
		/// バッファサイズを取得する.
		/// </summary>
		/// <value>バッファサイズ</value>
		public int BufferSize {
			get
            {
				int size = 0;
				if(isUpdateSendHost_) {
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
		public void setup(int questType, string sectionId) {
			// Only fills the host packet's fields; nothing is queued to send until
			// requestUpdateRoomSetting sets isUpdateSendHost_.
			settingHost_.questType = questType;
			settingHost_.sectionId = sectionId;
		}

		/// <summary>
		/// 送信バッファ.
		/// </summary>
		/// <param name="packer">コンテナで使用するパッカー.</param>
		/// <returns>使用したバッファの数.</returns>
		public virtual int emit(ref Packer packer) {
			int size = BufferSize;
			if(size == 0) {
				return 0;
			}

			if(isUpdateSendHost_) {
				packer.write((short)(settingHost_.Size + ContainerBase.HEADER_SIZE));
				packer.write(hostCode_);
				// isUpdateSendHost_ is not cleared here, so the host packet is written on every
				// emit until deserializeClient ends the round.
				settingHost_.pack(ref packer);
			}

			if(isUpdateSendClient_) {
				packer.write((short)(settingClient_.Size + ContainerBase.HEADER_SIZE));
				packer.write(clientCode_);
				settingClient_.pack(ref packer);
				// The echo goes out once per host packet received; the next deserializeHost queues
				// it again.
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
			// Only a uid not seen before raises isUpdateRecieveHost_, so the host's repeated sends
			// of the same round do not raise it again; it stays up until a caller resets it
			// through IsUpdateRecieveHost.
			if(lastUid_ != recieveHost_.uid) {
				lastUid_ = recieveHost_.uid;
				isUpdateRecieveHost_ = true;
			}			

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
				RoomSettingClientPacket reciever = recieveList_[command.sender];
				reciever.unpack(ref packer);
			} else {
				// いないプレイヤーからなら、情報を確保
				RoomSettingClientPacket reciever = new RoomSettingClientPacket();
				reciever.unpack(ref packer);
				recieveList_[command.sender] = reciever;
			}

			if(isUpdateSendHost_) {
				bool isSync = checkSync();
				if(isSync) {
					// send finish
					if(syncCallback_ != null) {
						// The callback gets recieveHost_, the last packet received from the host,
						// not settingHost_. It runs while isUpdateSendHost_ is still true, so a
						// requestUpdateRoomSetting made from inside it returns false.
						syncCallback_(recieveHost_);
					}
					isUpdateSendHost_ = false;
					syncCallback_ = null;
				}
			}

			return true;
		}

		/// <summary>
		/// 同期チェック.
		/// </summary>
		/// <returns>ルーム設定の送信に成功したらtrue.</returns>
		private bool checkSync() {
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
				// A member counts as synced only when its latest echo carries exactly
				// settingHost_.uid; a missing entry or an echo of an older round fails the whole
				// check.
				if(!recieveList_.ContainsKey(userId) || uid != recieveList_[userId].uid) {
					isSync = false;
					break;
				}
			}

			return isSync;
		}

		/// <summary>
		/// ルーム設定の更新を請求.
		/// </summary>
		/// <param name="callback">更新後コールバック.</param>
		public bool requestUpdateRoomSetting(int questType, string sectionId, RoomUpdateFunc callback = null) {
			// Only one round may be pending; while one is, the call is refused and neither the
			// settings nor the callback change.
			if(isUpdateSendHost_) {
				return false;
			}

			// Post-increment: the first round after clear uses uid 0 and leaves nowCount_ at 1,
			// the second uses 1, and so on.
			settingHost_.uid = nowCount_++;
			settingHost_.questType = questType;
			settingHost_.sectionId = sectionId;

			isUpdateSendHost_ = true;
			syncCallback_ = callback;
			return true;
		}

		/// <summary>
		/// ルーム設定の更新を請求.
		/// </summary>
		/// <param name="callback">更新後コールバック.</param>
		public bool requestUpdateRoomSetting(RoomUpdateFunc callback = null) {
			if(isUpdateSendHost_) {
				return false;
			}

      settingHost_.uid = nowCount_++;

      isUpdateSendHost_ = true;
			syncCallback_ = callback;
			return true;
		}

		public bool addMember(string userId) {
			// On the host a joining member starts a new round so it receives the settings; if a
			// round is already pending that request is refused, and addMember still returns true.
			if (Synchronizer2.Instance.IsGameHost) {
				requestUpdateRoomSetting();
			}
			return true;
		}

		public bool removeMember(string userId) {
			if (recieveList_.ContainsKey(userId)) {
        // Only the stored echo is dropped; checkSync reads membership from Synchronizer2's member
        // list, not from recieveList_.
        recieveList_.Remove(userId);
			}
			return true;
		}
	}
}

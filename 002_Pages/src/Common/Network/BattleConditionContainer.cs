/*
 * Keeps battle-condition state shared between the game host and the other members and moves it
 * through the network layer. The host stamps its own status with a rising counter through
 * setMyGameProgress, which raises IsRequest. BufferSize and emit then send either the local status
 * (on the host) or the last host status received (on other members). deserialize caches each
 * sender's latest packet, and it adopts only the host's packets as hostStatus_, which the getters
 * at the end read. isSameHostStatus lets the host clear IsRequest once every server member has
 * echoed its current counter back.
 */
namespace Common.Network
{
	/// <summary>
	/// 戦闘中のバッチ処理でネットワークイベントを送受信するためのクラスです。
	/// </summary>
	public class BattleConditionContainer : ContainerBase
	{
		private BattleConditionPacket hostStatus_;
		private BattleConditionPacket myStatus_;
		private System.Collections.Generic.Dictionary<string, BattleConditionPacket> statusList_;
		/// <summary>
		/// Incremented before each stamp, so the first status sent carries counter 1. clear does
		/// not reset it, so counters keep rising across clears.
		/// </summary>
		private int hostCounter_;
		
		

		public BattleConditionContainer(char code)
			: base(code)
		{
			hostStatus_ = new BattleConditionPacket();
			myStatus_ = new BattleConditionPacket();
			statusList_ = new System.Collections.Generic.Dictionary<string, BattleConditionPacket>();
			IsRequest = false;
			IsUpdate = false;
			IsRecieve = false;
			hostCounter_ = 0;
		}

		~BattleConditionContainer()
		{
		}

		public override void clear()
		{
			hostStatus_.clear();
			myStatus_.clear();
			statusList_.Clear();
			IsRequest = false;
			IsUpdate = false;
			IsRecieve = false;
		}

		public void setMyGameProgress(string gameId,  bool isOutside, long[] memberList)
		{
			// With hostCounter_ at 4 the packet gets 5, and isSameHostStatus then expects every
			// member's cached packet to carry 5.
			myStatus_.set(++hostCounter_, isOutside, gameId, memberList);
			IsRequest = true;
		}

		public override int BufferSize {
			get {
				int size;
				// The host sends its own status, and every other member relays the host's copy it
				// last received.
				if (Synchronizer2.Instance.IsGameHost) {
					size = myStatus_.Size;
				} else {
					size = hostStatus_.Size;
				}
				// A zero-length status means nothing is queued, so no header is added and 0 is
				// returned.
				if (0 != size) {
					// +3は「1byte + short(2byte)」のPACKETヘッダ分
					size += HEADER_SIZE;
				}
				return size;
			}
		}

		public override int emit(ref RTC.Protocol.Packer packer)
		{
			BattleConditionPacket packet;
			if (Synchronizer2.Instance.IsGameHost) {
				packet = myStatus_;
			} else {
				packet = hostStatus_;
			}

			// The length field counts the header plus the body, and the same value is returned to
			// the caller.
			int myBufferSize = HEADER_SIZE + packet.Size;
			// shortの同期レートは電文パケット中に入れられない
			packer.write((short)myBufferSize);
			packer.write(code_);
			packet.pack(ref packer);
			return myBufferSize;
		}

		public override bool deserialize(Synchronizer2 sync, NetCommand command)
		{
			BattleConditionPacket packet = null;

			// The old counter is read before unpacking because, after the first accepted host
			// packet, hostStatus_ is the same object as the host's cache entry and would be
			// overwritten.
			int counter = hostStatus_.counter;
			// The first packet from a sender creates its cache entry, and later packets are
			// unpacked into the same object.
			if (false == statusList_.ContainsKey(command.sender))
			{
				packet = new BattleConditionPacket();
				packet.unpack(command.message, command.startOffset);
				statusList_.Add(command.sender, packet);
			}
			else
			{
				packet = statusList_[command.sender];
				packet.unpack(command.message, command.startOffset);
			}
			// ホストの場合のみ更新
			if (sync.isGameHost(command.sender))
			{
				// A non-host marks IsUpdate for every host packet, even one that is then rejected
				// as empty below.
				if (false == sync.IsGameHost)
				{	// ホストのみの更新し他メンバーに配信する
					IsUpdate = true;
				}
				// ルーム不一致
				if(packet.members == null || packet.members.Length == 0 || string.IsNullOrEmpty(packet.gameId))
				{
					return true;
				}

				hostStatus_ = packet;
				// Only a strictly newer counter sets IsRecieve: old 3 with new 4 sets it, while 4
				// with 4 does not.
				if (counter < hostStatus_.counter) 
				{
					IsRecieve = true;
				}
			}
			return true;
		}
		
		public bool isSameHostStatus()
		{
			if(false == Synchronizer2.Instance.IsGameHost) 
			{	// ホストでない場合は判定しない（常に true）
				return true;
			}
			
			WebSocketServer server = WebSocketServer.Instance;
			if(null == server) {
				return true;
			}
			
			// Returns false on the first member with no cached packet, or with a counter such as 4
			// while hostCounter_ is 5, and IsRequest stays raised.
			System.Collections.Generic.List<Brarovik.KtbWebSocket.KtbWebSocket3.Member> memberList = server.MemberList;
			for(int i = 0; i < memberList.Count; i++) 
			{
				string userId = memberList[i].Id;
				if(false == statusList_.ContainsKey(userId)) 
				{	// 受信していないため false
					return false;
				}
				BattleConditionPacket packet = statusList_[userId];
				if(packet.counter != hostCounter_) 
				{	// カウンターずれがあるため false
					return false;
				}
			}
			
			// ここまで来たら解消している
			int memberCount = hostStatus_.members == null ? 0 : hostStatus_.members.Length;
			string message = string.Format("battleProgress is same!! :count: {0} gameId:{1}", memberCount, hostStatus_.gameId);
			// IsRequest is cleared only when every listed member matches.
			IsRequest = false;
			return true;
		}

		// ステータスの取得用関数
		public bool isJoinBattle(string userId)
		{
			if (null == hostStatus_ || null == hostStatus_.members) {
				return false;
			}
			if (string.IsNullOrEmpty (hostStatus_.gameId)) {	// gameが空のケースもNG
				return false;
			}
			
			// メンバーが参加している
			long memberId = long.Parse (userId);
			bool isJoin = false;
			for (int i = 0; i < hostStatus_.members.Length; i++) {
				if (hostStatus_.members [i] == memberId) {
					isJoin = true;
					break;
				}
			}
			return isJoin;
		}

		public override bool removeMember(string userId)
		{			
			// ステータスリストから該当ユーザーを削除する
			bool isRemove = false;
			// Returns whether an entry existed. hostStatus_ is not touched even if the removed
			// user was the host.
			if(true == statusList_.ContainsKey(userId)) {
				statusList_.Remove(userId);
				isRemove = true;
			}
			return isRemove;
		}

		
		// プロパティ
		public bool IsRequest {
			get; set;
		}

		public bool IsUpdate {
			get; set;
		}
		
		public bool IsRecieve {
			get; set;
		}

		public BattleConditionPacket HostStatus {
			get {
				return hostStatus_;
			}
		}

		public bool IsOutsidePeriod {
			get {
				return hostStatus_.isOutside;
			}
		}
		
		public string GameId {
			get {
				return hostStatus_.gameId;
			}
		}

		public long[] BattleMemberList {
			get {
				return hostStatus_.members;
			}
		}
		

	}
}

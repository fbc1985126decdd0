/*
 * Synchronizes battle steps between members and the host with two packet kinds, each sent under
 * its own code. Each member sends the step it wants to reach. The host checks every occupied slot
 * and broadcasts a decision packet carrying the synced step together with Battle's exit and retry
 * state. A caller starts a wait with waitSameAllProgress, which records the target step and a
 * one-shot callback. When deserializeHost receives the host's decision, it applies exit and retry
 * and then calls checkSameProgress, which fires the callback once the decided step matches the
 * target. autoWaitSameAllProgress wraps this wait as a coroutine that yields every frame.
 */
using System;
using System.Collections;

namespace Common.Network
{
	/// <summary>
	/// バトル内の進捗を同期するためのContainerです。
	/// </summary>
	public class BattleProgressContainer
	{
		private RoomMemberInfo info_;
		/// <summary>
		/// clientCode_ tags member packets in emitClient and hostCode_ tags decision packets in
		/// emitHost; each is written right after the length.
		/// </summary>
		private char clientCode_;
		private char hostCode_;
		private BattleProgressClientPacket myProgress_;
		// ステータス
		private System.Collections.Generic.Dictionary<string, BattleProgressClientPacket> statusList_;
		// ホストはすべての子を管理
		private BattleProgressHostPacket hostProgress_;
		// 配信されてきたステータスキャッシュ
		private BattleProgressHostPacket decideProgress_;
		// 進捗確認フラグ
		private bool isCheck_;
		// <summary>
		/// 進捗が同じかホストが判定しているメイン進行状況
		/// isCheck_が true でないと一致しない
		/// </summary>
		private int checkMainProgress_;
		/// <summary>
		/// One-shot: it is dropped after checkSameProgress invokes it. A new wait replaces a
		/// pending callback without calling it.
		/// </summary>
		private Action callback_;
		
		
		
		

		public BattleProgressContainer(RoomMemberInfo info, char clientCode, char hostCode)
		{
			info_ = info;
			clientCode_ = clientCode;
			hostCode_ = hostCode;
			
			myProgress_ = new BattleProgressClientPacket();
			statusList_ = new System.Collections.Generic.Dictionary<string, BattleProgressClientPacket>();
			hostProgress_ = new BattleProgressHostPacket();
			decideProgress_ = new BattleProgressHostPacket();
		}

		public void clear()
		{
			// Only the local request is reset; cached member packets, the host and decided
			// packets, and any pending wait are kept.
			myProgress_.clear();
		}

		public void clear4Area()
		{
			hostProgress_.clear4Area ();
		}

		/// <summary>
		/// 進捗通知パケットを生成する
		/// </summary>
        public int emitClient(ref RTC.Protocol.Packer packer)
		{
			int myBufferSize = ContainerBase.HEADER_SIZE + myProgress_.Size;
			// shortの同期レートは電文パケット中に入れられない
			packer.write((short)myBufferSize);
			packer.write(clientCode_);
			myProgress_.pack(ref packer);
			return myBufferSize;
		}

		/// <summary>
		/// 進捗判定パケットを生成する
		/// </summary>
		public int emitHost(ref RTC.Protocol.Packer packer)
		{
            // Battle's current exit and retry state is copied into every decision packet so
            // members can follow the host. Without a Battle instance, the previous values are sent
            // again.
            Battle battle = Battle.Instance;
            if (null != battle)
            {
                hostProgress_.isExit = battle.IsExit;
                hostProgress_.isRetry = battle.IsRetry;
                // Narrowed to byte here and cast back to Battle.RetryActionType in
                // deserializeHost.
                hostProgress_.retryType = (byte)battle.RetryType;
            }
			int myBufferSize = ContainerBase.HEADER_SIZE + hostProgress_.Size;
			// shortの同期レートは電文パケット中に入れられない
			packer.write((short)myBufferSize);
			packer.write(hostCode_);
			hostProgress_.pack(ref packer);
			return myBufferSize;
		}

		/// <summary>
		/// 進捗通知をパースしてメンバーの進捗を更新する
		/// </summary>
		public bool deserializeClient(Synchronizer2 sync, NetCommand command)
		{
			BattleProgressClientPacket packet = null;

			// Each sender's packet is cached and reused, so unpack overwrites the previous
			// request.
			if (false == statusList_.ContainsKey(command.sender))
			{
				packet = new BattleProgressClientPacket();
				statusList_.Add(command.sender, packet);
			}
			else
			{
				packet = statusList_[command.sender];
			}
			packet.unpack(command.message, command.startOffset);
			
			// オンラインでルームに入ってない場合
			if(sync.IsOnlineMode && false == sync.IsInRoom) 
			{	// 自分だけなので常に一致している
				checkSameProgress();
			}
			// ホスト側の処理
			else if (sync.IsGameHost) 
			{	// すべてのステータスを判定
				// If all members request 3 while syncProgress is 2, it becomes 3 and isSynced is
				// set. Later packets asking for 3 return false, so this happens once per step.
				if(isSameAllProgress(packet.requestProgress)) 
				{	// すべてのメンバーの進捗状況が一致している
					hostProgress_.isSynced = true;
					hostProgress_.syncProgress = packet.requestProgress;
				}
			}

			return true;
		}

		/// <summary>
		/// 進捗判定をパースして決定した進捗状況を更新する
		/// </summary>
		public bool deserializeHost(Synchronizer2 sync, NetCommand command)
		{
			// The whole decision is replaced by each host packet.
			decideProgress_.unpack(command.message, command.startOffset);
            if (null != Battle.Instance)
            {
                // Exit and retry are applied only if not already active locally, so a repeated
                // packet does not trigger them again.
                if (decideProgress_.isExit && false == Battle.Instance.IsExit)
                {
                    Battle.Instance.setExitType(decideProgress_.isExit, Battle.ExitActionType.Normal);
                }
                if(decideProgress_.isRetry && false == Battle.Instance.IsRetry)
                {
                    Battle.Instance.requestRetry((Battle.RetryActionType)decideProgress_.retryType);
                }
            }

			checkSameProgress();
			return true;
		}

        
		public int BufferSizeHost
		{
			get
			{
				return ContainerBase.HEADER_SIZE + hostProgress_.Size;
			}
		}

		public int BufferSizeClient
		{
			get
			{
				return ContainerBase.HEADER_SIZE + myProgress_.Size;
			}
		}
        
		public bool IsUpdateHost {
			get; 
			set;
        }

		public bool IsUpdateClient {
			get; 
			set;
        }

		/// <summary>
		/// 対象のユーザの進捗を外す
		/// </summary>
		public bool removeMember(string userId)
		{
			// 進捗リストから該当ユーザーを削除する
			if(true == statusList_.ContainsKey(userId)) 
			{	// このままだと残ったメンバー同士の動作がとまってしまう
				// The method returns true whether or not the user had an entry.
				statusList_.Remove(userId);
			}
			return true;
		}

		// 時間比較してすべてのメンバーの進捗が一致しているか
		public void checkSameProgress()
		{
			// Returns at once when no wait is pending.
			if(false == isCheck_) {
				return;
			}
			// When IsEnableHost is true, the host's decision must equal the awaited step: waiting
			// for 5, a decided 4 returns, while a decided 5 fires. Otherwise the callback fires at
			// the first call.
			if(Synchronizer2.Instance.IsEnableHost) 
			{	// ホストチェックのみでクライアントはチェックしない
				if (false == isCheck_ || decideProgress_.syncProgress != checkMainProgress_) {
					return;
				}
			}
			if(null != callback_) {
				callback_();
				callback_ = null;
			}
			isCheck_ = false;
		}

		private bool isSameAllProgress(int mainProgress)
		{
			// ホストの場合のみ判定が進む
			if(false == info_.IsHost) {
				return false;
			}

			// 既に判定済みの場合はfalseを返す
			if (hostProgress_.syncProgress == mainProgress) {
				return false;
			}
			
			// ローカル接続の場合
			if(false == info_.IsOnlineMode)
			{	// ローカル接続の場合、現状ホストだけが同期を停止しているはず
				return true;
			}

			// WebSocketServerのインスタンスがないケースは即一致判定
			WebSocketServer server = WebSocketServer.Instance;
			if (null == server) {
				return true;
			}
			// ロックされたメンバーリストと進捗をチェックする
			if (false == info_.IsFixedMember) {
				return false;
			}
			// Checks slots 1 to 4, skipping empty slots, slots with no id and disconnected
			// members. Any remaining member with no packet or a different request blocks the sync.
			for(int i = 0; i < 4; i++) 
			{
				int slot = i + 1;
				if(false == server.isInRoomSlot(slot))
				{
					continue;
				}
				string userId = info_.slot2Id(slot);
				if(null == userId)
				{
					continue;
				}
				if(info_.disconnectMemberList.Contains(userId))
				{
					continue;
				}
				if(false == statusList_.ContainsKey(userId)) 
				{	// パケットを受信していないので判定しない
					return false;
				}
				int requestNumber = statusList_[userId].requestProgress;
				if(requestNumber != mainProgress) 
				{	// 進捗が違うので止める
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// 現在の進捗状況を主導権を持つホストに送るためのリクエスト指定
		/// </summary>
		public void requestSyncMainProgress(int mainProgress)
		{
			// Only sets the value that emitClient sends; no wait is started.
			myProgress_.requestProgress = mainProgress;
		}

		/// <summary>
		/// mainProgress の進捗になるまで待つ
		/// </summary>
		public void waitSameAllProgress(int mainProgress, Action callback)
		{
			requestSyncMainProgress(mainProgress);
			// These three fields are the state that checkSameProgress tests and clears.
			isCheck_ = true;
			checkMainProgress_ = mainProgress;
			callback_ = callback;
		}

		public void waitSameAllProgress(SyncStatus mainProgress, Action callback)
		{
			waitSameAllProgress((int)mainProgress, callback);
		}

		public IEnumerator autoWaitSameAllProgress(int mainProgress, Action callback = null)
		{
			bool isSyncing = true;
			requestSyncMainProgress(mainProgress);
			// The inner callback only ends the loop. The caller's callback runs after the wait
			// finishes, on the next resumption of the coroutine.
			waitSameAllProgress(mainProgress, () =>
			{
				isSyncing = false;
			});
			while(isSyncing)
			{
				yield return null;
			}
			if(null != callback)
			{
				callback();
			}
			yield break;
		}


		/// <summary>
		/// 現在の進捗状況を主導権を持つホストに送る
		/// </summary>
		public int RequestMainProgress {
			get {
				return myProgress_.requestProgress;
			}
			set {
				myProgress_.requestProgress = value;
			}
		}
		/// <summary>
		/// 現在の進捗状況を送るホストの進捗
		/// </summary>
		public int HostMainProgress {
			get {
				return hostProgress_.syncProgress;
			}
			set {
				hostProgress_.syncProgress = value;
			}
		}

		/// <summary>
		/// ホストが決断した進捗状況
		/// </summary>
		public int DecideMainProgress {
			get {
				return decideProgress_.syncProgress;
			}
			set {
				decideProgress_.syncProgress = value;
			}
		}
		
		/// <summary>
		/// 進捗確認中か
		/// </summary>
		public bool IsWaitingSync {
			get {
				return isCheck_;
			}
		}

		/// <summary>
		/// 自分も含め対象のメンバーの進捗が同一かチェック
		/// </summary>
		/// <returns>
		/// 確認中でない、もしくは対象のメンバーの進捗が一致していないなら false
		/// </returns>
		public bool IsSameProgress(string memberId)
		{
			// Also false if nothing has been received from memberId yet.
			if (false == IsWaitingSync)	{ return false; }
			
			bool isSame = false;
			BattleProgressClientPacket packet;
			if (statusList_.TryGetValue(memberId, out packet)) {
				isSame = (packet.requestProgress == checkMainProgress_);
			}	

			return isSame;
		}
		
		
		public char HostCode {
			get { return hostCode_; }
		}

		public char ClientCode {
			get { return clientCode_; }
		}

	}
}

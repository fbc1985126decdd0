/*
 * Shares each member's status values (main, chat, sleep, check) and lets the host announce when
 * everyone has reached the same main status. Callers set requested values through the requestSync
 * methods; each emit copies them into MyStatus, computes flag, and on the host also fills
 * hostMainStatus, hostFlag and displayTime. deserialize keeps the latest packet per sender in
 * statusList_, publishes an old/new pair to subscribers, and routes the host's packet to
 * checkHostStatus. That method fires the callback registered for a main status once the host
 * declares it, and waitSyncFunction wraps such a callback so a coroutine can wait for a status.
 */
namespace Common.Network {
  using System;
  using System.Collections.Generic;
  using RTC.Protocol;
  using UnityEngine;
  using UniRx;
  using UniRx.Triggers;
    using static Brarovik.KtbWebSocket.KtbWebSocket3;

    public class SyncStatusContainer : ContainerBase {
    public    class RecieveSyncStatus {
      public string memberId = null;
      public SyncStatusPacket newPacket = new SyncStatusPacket();
      public SyncStatusPacket oldPacket = new SyncStatusPacket();
      public void clear() {
        memberId = null;
        newPacket.clear();
        oldPacket.clear();
      }
    };
    
    
		private int requestMainStatus_ = 0;
    private Int16 requestChatStatus_ = 0;
    private Int16 requestSleepStatus_ = 0;
    private byte requestCheckStatus_ = 0;
		private SyncStatusPacket myStatus_ = null;
		private Dictionary<string, SyncStatusPacket> statusList_ = null;
		private Dictionary<int, Action<bool>> syncCallbackList_ = null;
    private int lastHostMainStatus_ = 0;
    private uint lastHostFlag_ = 0;
    private float requestDisplayTime_ = -1f;
    private int syncHostStatus_ = 0;
    private uint syncHostFlag_ = 0;
    private float displayTime_ = -1f;
    private long[] stockMemberList_ = null;
    
    private bool isCheck_ = false;
    public bool IsUpdate { get; set; }
    
		private RecieveSyncStatus recvData_;
    private Subject<RecieveSyncStatus> onUpdateSyncStatus_ = null;
    public UniRx.IObservable<RecieveSyncStatus> OnRecieveSyncStatusAsObservable() {
      // The subject is made on first subscription; until then deserialize publishes nothing.
      return onUpdateSyncStatus_ ?? (onUpdateSyncStatus_ = new Subject<RecieveSyncStatus>());
    }

    public SyncStatusContainer(char code) : base(code) {
      myStatus_     = new SyncStatusPacket();
      statusList_ = new Dictionary<string, SyncStatusPacket>();
      syncCallbackList_ = new Dictionary<int, Action<bool>>();
			requestMainStatus_ = 0;
      requestChatStatus_ = 0;
      requestSleepStatus_ = 0;
      requestCheckStatus_ = 0;
      lastHostMainStatus_ = 0;
      lastHostFlag_ = 0;
      requestDisplayTime_ = -1f;
      syncHostStatus_ = 0;
      syncHostFlag_ = 0;
      displayTime_ = -1f;
      stockMemberList_ = null;
      isCheck_ = false;
      recvData_ = new RecieveSyncStatus();      
		}

    ~SyncStatusContainer() {
			clear();
		}

    public override void clear()
    {
			// Pending waits are answered with false before the list is cleared, so a
			// waitSyncFunction loop ends instead of polling on.
			if(isCheck_) {
				List<int> list = new List<int>(syncCallbackList_.Keys);
				for(int i = 0; i < list.Count; ++i) {
					int status = list[i];
					if(syncCallbackList_.ContainsKey(status)) {
						Action<bool> callBack = syncCallbackList_[status];
						if(null != callBack) {
							callBack(false);
						}
					}
				}	
			}
			clearSyncMainStatusCallback();
			if(null != myStatus_) {
        myStatus_.clear();
      }
      if(null != statusList_) {
        statusList_.Clear();
      }
      requestMainStatus_ = 0;
			requestChatStatus_ = 0;
      requestSleepStatus_ = 0;
      requestCheckStatus_ = 0;
      lastHostMainStatus_ = 0;
      lastHostFlag_ = 0;
      requestDisplayTime_ = -1f;
			syncHostStatus_ = 0;
      syncHostFlag_ = 0;
      displayTime_ = -1f;
      stockMemberList_ = null;
      recvData_.clear();
		}

    public    SyncStatusPacket    MyStatus         { get{return myStatus_;} }
    public    int     NowSendMainStatus { get{return MyStatus.mainStatus;} }
    public    short     NowSendChatStatus {    get{return MyStatus.chatStatus;} }
    public    short     NowSendSleepStatus {    get{return MyStatus.sleepStatus;} }
    public    byte     NowSendCheckStatus {    get{return MyStatus.checkStatus;} }

    public    long[]     StockMemberList {
      get { return stockMemberList_; }
      private set { stockMemberList_ = value; }
    }
    public    float       DisplayTime { get{return displayTime_;} }
    public    int       RequestMainStatus { get{return requestMainStatus_;} set { requestMainStatus_ = value; } }

    public    int DecideMainStatus { get { return syncHostStatus_; } }
    public    uint DecideHostFlag { get { return syncHostFlag_; } }

		public override int BufferSize {
			// emit always writes one frame, so the size does not depend on any pending request.
			get {return HEADER_SIZE + MyStatus.Size;}
		}

    /////////////////////////////////////////////////////////

    public override int emit(ref Packer packer) {
      Synchronizer2 sync = Synchronizer2.Instance;
      SyncStatusPacket packet = MyStatus;
      // flag is set before mainStatus is overwritten, so isSameStatus compares against the value
      // from the previous emit: after a request changes from 0 to 3, the first emit sends flag 0
      // and the next sends 1 if every other member has reported 3.
      packet.flag = isSameStatus(requestMainStatus_) ? 1 : 0;
      packet.mainStatus = requestMainStatus_;
      packet.chatStatus = requestChatStatus_;
      packet.sleepStatus = requestSleepStatus_;
      packet.checkStatus = requestCheckStatus_;
      if(Synchronizer2.Instance.IsGameHost) {
        // ホスト側が送る場合に必要な情報をセット
        bool isSame = isSameAllStatus(requestMainStatus_);
        // Recorded only when the status changes, so hostFlag and the stocked member list are
        // captured once per status; as lastHostMainStatus_ starts at 0, a request of 0 never
        // triggers it.
        if(isSame && lastHostMainStatus_ != requestMainStatus_) {
          lastHostMainStatus_ = requestMainStatus_;
          lastHostFlag_ = sync.calcExistMemberFlag();
          stockMembers();
        }
        packet.hostMainStatus = lastHostMainStatus_;
        packet.hostFlag = (Int32)lastHostFlag_;
        packet.displayTime = requestDisplayTime_;
      }
      int size = HEADER_SIZE + packet.Size;
      packer.write((Int16)size);
      packer.write(code_);
      packet.pack(ref packer);
      return size;
    }

    ////////////////////////////////////////////////////////////
    // 通信内部関数

    // ステータスがメインと同じかどうかをチェック
    private bool isSameStatus(int mainStatus) {
      if(MyStatus.mainStatus != mainStatus) {
        return false;
      }
      
      WebSocketServer  wss = WebSocketServer.Instance;
      if(null == wss) {
        // With no server instance only the local status is compared.
        return true;
      }
      List<Member>     members = wss.MemberList;
      for(int i = 0; i < members.Count; ++i) {
        string id = members[i].Id;
        // The local user is skipped because its own status is read from MyStatus above.
        if(id == Synchronizer2.Instance.UserName) {
          continue;
        }
        if(false == statusList_.ContainsKey(id)) {
           return false;
        }
        SyncStatusPacket packet = statusList_[id];
        if(packet.mainStatus != mainStatus) {
            return false;
        }
      }
      return true;
    }

    // 全員の状態が一致しているかどうかを取得
    private bool isSameAllStatus(int mainStatus) {
      if(MyStatus.mainStatus != mainStatus) {
        return false;
      }
      if(MyStatus.flag != 1) {
        return false;
      }
      
      WebSocketServer  wss = WebSocketServer.Instance;
      if(null == wss) {
        return true;
      }
      // When isExistRoomMember(1) is false the check passes without looking at other members.
      if(false == wss.isExistRoomMember(1)) {
        return true;
      }

      List<Member>     members = wss.MemberList;
      for(int i = 0; i < members.Count; ++i) {
        string id = members[i].Id;
        if(id == Synchronizer2.Instance.UserName) {
          continue;
        }
        if(false == statusList_.ContainsKey(id)) {
           return false;
        }
        SyncStatusPacket packet = statusList_[id];
        if(1 != packet.flag || packet.mainStatus != mainStatus) {
            return false;
        }
      }
      return true;
    }

    // 人の情報をストックしておく
    private void stockMembers() {
      WebSocketServer wss = WebSocketServer.Instance;
      if(null == wss) {
        return;
      }
      List<Member> members = wss.MemberList;
      StockMemberList = new long[members.Count];
      for(int i = 0; i < members.Count; ++i) {
        // Each member Id must be a decimal 64-bit integer, since Int64.Parse throws on anything
        // else.
        StockMemberList[i] = System.Int64.Parse(members[i].Id);
      }
    }
    
		public    void    checkHostStatus(Synchronizer2 sync, SyncStatusPacket packet) {

      uint member_flag = (uint)packet.hostFlag;
      // displayTime is taken from every host packet, even one that fails the checks below.
      displayTime_ = packet.displayTime;
		  
      // When IsExistRoomMemberFlag rejects hostFlag for BattlePlayerSlotNum slots, the packet is
      // ignored and the decided status and flag stay as they were.
      if(false == sync.IsExistRoomMemberFlag(member_flag, Synchronizer2.BattlePlayerSlotNum)) {
        return;
      }
      
      // Repeats of the same hostMainStatus return here, so each callback fires once per change.
      if(syncHostStatus_ == packet.hostMainStatus) {
        return;
      }
      
      syncHostStatus_ = packet.hostMainStatus;
      syncHostFlag_ = (uint)packet.hostFlag;
      
      if(syncCallbackList_.ContainsKey(syncHostStatus_)) {
        // The callback runs before its entry is removed; isCheck_ drops once no callbacks remain.
        syncCallbackList_[syncHostStatus_](true);
        syncCallbackList_.Remove(syncHostStatus_);
        if(syncCallbackList_.Count == 0) {
          isCheck_ = false;
        }
      }
    }
    
    public override bool deserialize(Synchronizer2 sync, NetCommand command) {
      SyncStatusPacket packet = null;

      if(false == statusList_.ContainsKey(command.sender)) {
        packet = new SyncStatusPacket();
        // A sender seen for the first time has no earlier packet, so oldPacket keeps whatever the
        // previous call left in it.
        packet.unpack(command.message, command.startOffset);
        statusList_[command.sender] = packet;
        recvData_.newPacket = packet.clone();
      } else {
        packet = statusList_[command.sender];
        // The clone is taken before unpack, because unpack writes into the stored packet in place.
        recvData_.oldPacket = packet.clone();
        packet.unpack(command.message, command.startOffset);
        recvData_.newPacket = packet.clone();
      }
      if(sync.isGameHost(command.sender)) {
        checkHostStatus(sync, packet);
      }
      // recvData_ is a single object reused on every call, so subscribers that keep it see it
      // overwritten by the next packet.
      recvData_.memberId = command.sender;
      if(null == onUpdateSyncStatus_) {
        return true;
      }
      onUpdateSyncStatus_.OnNext(recvData_);
      
      return true;
    }
      
    public override bool addMember(string userId) {
      // A pre-inserted empty packet means this member's first real packet takes the update branch
      // in deserialize.
      if(!statusList_.ContainsKey(userId)) {
        statusList_.Add(userId, new SyncStatusPacket());
      }
      return true;
    }
    
    public override bool removeMember(string userId) {
      bool ret = false;
      if(statusList_.ContainsKey(userId)) {
        statusList_.Remove(userId);
        ret = true;
      }
      return ret;
    }

    //CallBack系
		public		void		clearSyncMainStatusCallback() {
			if(null != syncCallbackList_) {
        syncCallbackList_.Clear();
      }
      isCheck_ = false;
		}

		public    bool	setSyncMainStatusCallback(int status, Action<bool> callback) {
      // isCheck_ is raised even when the status already has a callback and false is returned.
      isCheck_ = true;
      if(syncCallbackList_.ContainsKey(status)) {
        return false;
      }
      syncCallbackList_.Add(status, callback);
      return true;
		}
		
		public		void		requestSyncMainStatus(int status) {
			requestMainStatus_ = status;
		}

    public    void    requestSyncChatStatus(Int16 status) {
			requestChatStatus_ = status;
		}
      
    public    void    requestSyncSleepStatus(Int16 status) {
			requestSleepStatus_ = status;
		}

    public    void    requestSyncCheckStatus(byte status) {
			requestCheckStatus_ = status;
		}

    public    void    requestDisplayTime(float displayTime) {
			requestDisplayTime_ = displayTime;
		}

		public    SyncStatusPacket    getMainStatus(string user) {
      SyncStatusPacket ret = null;
      statusList_.TryGetValue(user, out ret);
			return ret;
		}
		
		public 		void  		waitSameAllStatus(int mainStatus, Action<bool> callback) {
			Synchronizer2.Instance.StartCoroutine(waitSyncFunction(mainStatus, callback));
		}

		public    System.Collections.IEnumerator  waitSyncFunction(int mainStatus, Action<bool> callback) {
			bool isRunning = true;
      bool isSuccess = false;
      // If this status already has a callback, this wait is chained onto the existing entry.
      Action<bool> onDone = (ret) => {
        isSuccess = ret;
        isRunning = false;
      };
      if(false == setSyncMainStatusCallback(mainStatus, onDone)) {
        // += combines delegates, so one call from checkHostStatus or clear answers every wait for
        // this status.
        syncCallbackList_[mainStatus] += onDone;
      }
			requestSyncMainStatus(mainStatus);
			// Polls once per frame until onDone is called, with true from checkHostStatus or false
			// from clear.
			while(isRunning) {
        yield return null;
      }
			if(null != callback) {
        callback(isSuccess);
      }
			// The entry for this status was removed when it fired; other waits are kept.
			if(syncCallbackList_.Count == 0) {
				isCheck_ = false;
			}
			yield break;
		}

	}
}

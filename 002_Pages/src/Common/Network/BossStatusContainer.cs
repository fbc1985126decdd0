/*
 * Queues boss status updates for sending, and turns each received status into an acknowledgement
 * that tracks when every room member has seen that boss. requestUpdateBossStatus adds a packet and
 * grows bossStatusSize_ by its framed size, and emitHost writes each packet as its own record
 * under code_ and then resets the queue. deserialize applies an incoming status through the
 * handler table and queues a BossStatusSyncPacket for the same boss, which emitClient sends under
 * syncCode_. deserializeSyncCache collects those acknowledgements per boss id, and isSyncStarted
 * reports true once checkSync has found every present member among them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RTC.Protocol;
namespace Common.Network {
	

	public class BossStatusContainer {
		/// <summary>
		/// Bytes added to each record for the Int16 length and the code char written before every
		/// packet.
		/// </summary>
		protected const int HEADER_SIZE = 3;
		
		/// <summary>
		/// Acknowledgement state for one boss: the senders seen so far, and whether they cover
		/// every current room member.
		/// </summary>
		public class SyncStatusCache {
			public bool isReceive;
			public List<string> memberList;
			public SyncStatusCache(){
				memberList = new List<string>();
			}
		}

		private char code_;
		private char syncCode_;
		private List<BossStatusPacket> bossStatusList_ = new List<BossStatusPacket>();
		private List<BossStatusSyncPacket> syncStatusList_ = new List<BossStatusSyncPacket>();
		private Dictionary<string, SyncStatusCache> syncCacheList_ = new Dictionary<string, SyncStatusCache>();
		private int bossStatusSize_;
		private int syncStatusSize_;

		public BossStatusContainer(char code, char sync) {
			this.code_ = code;
			this.syncCode_ = sync;
			this.bossStatusSize_ = 0;
			this.syncStatusSize_ = 0;
		}

		~BossStatusContainer() {
			this.bossStatusList_ = null;
			this.syncStatusList_ = null;
			this.syncCacheList_ = null;
		}

		public void clear() {
			this.bossStatusSize_ = 0;
			this.bossStatusList_.Clear();
			this.syncStatusList_.Clear();
			this.syncStatusSize_ = 0;
			this.syncCacheList_.Clear();
		}

		public virtual void requestUpdateBossStatus(ObjId uid, bool isHost, float[] hps, string tgt, int act, int inc) {
			BossStatusPacket packet = new BossStatusPacket(uid, isHost, hps, tgt, act, inc);
			this.bossStatusList_.Add(packet);
			this.bossStatusSize_ += HEADER_SIZE + packet.Size;
		}

		public virtual void requestUpdateBossStatus(ObjId uid, bool isHost, float[] hps, string tg, int act, int inc, Vector3 pos, Quaternion rot) {
			BossStatusPacket packet = new BossStatusPacket(uid, isHost, hps, tg, act, inc, pos, rot);
			this.bossStatusList_.Add(packet);
			this.bossStatusSize_ += HEADER_SIZE + packet.Size;
		}

		public int BufferSizeHost {
			get {
				return (this.bossStatusSize_);
			}
		}

		/// <summary>
		/// Reports 0 until IsupdateSyncStatus is set, even when acknowledgements are queued.
		/// </summary>
		public int BufferSizeClient {
			get {
				return (!this.IsupdateSyncStatus ? 0 : this.syncStatusSize_);
			}
		}

		public bool IsupdateSyncStatus{
			get;
			set;
		}

		/// <summary>
		/// Returns the total bytes written, and each record's size includes its 3-byte header. For
		/// example, two 20-byte packets give 46.
		/// </summary>
		public int emitHost(ref Packer packer) {
			int sizeTotal = 0;
			for (var ite = this.bossStatusList_.GetEnumerator(); ite.MoveNext();) {
				var bossPacket = ite.Current;
				var size = bossPacket.Size + HEADER_SIZE;
				packer.write((Int16)size);
				packer.write(code_);
				bossPacket.pack(ref packer);
				sizeTotal += size;
			}

			this.bossStatusList_.Clear();
			this.bossStatusSize_ = 0;

			return (sizeTotal);
		}

		public int emitClient(ref Packer packer) {
			int sizeTotal = 0;
			for (var ite = this.syncStatusList_.GetEnumerator(); ite.MoveNext();) {
				var statusPacket = ite.Current;
				var size = statusPacket.Size + HEADER_SIZE;
				packer.write((Int16)(size));
				packer.write(this.syncCode_);
				statusPacket.pack(ref packer);
				sizeTotal += size;
			}

			this.syncStatusList_.Clear();
			this.syncStatusSize_ = 0;

			return (sizeTotal);
		}
		
		/// <summary>
		/// Empty commands and commands that arrive outside a battle are ignored but still return
		/// true, and no acknowledgement is queued for them.
		/// </summary>
		public bool deserialize(Synchronizer2 sync, NetCommand command){
			if (command.size == 0) {
				return true;
			}
			if (!IsInBattle) {
				return true;
			}
			
			var packer = new Packer(command.message, command.startOffset);
			var bossPacket = new BossStatusPacket();
			bossPacket.unpack(ref packer);
			// The acknowledgement carries only the boss id. It is queued before the handler
			// lookup, so it is sent even when no handler exists for the type.
			var syncStatusPacket = new BossStatusSyncPacket(bossPacket.uid);
			this.syncStatusList_.Add(syncStatusPacket);
			this.syncStatusSize_ += syncStatusPacket.Size + HEADER_SIZE;
			
			// GameObjectを持たないBossの場合も考えられるためnull許可して呼び出し
			ObjId.ManagedType type = bossPacket.uid.ManageType;
			if (createFunctionList_g.ContainsKey(type)) {
				GameObject go = sync.gameObjectLookup.ContainsKey(bossPacket.uid.Id) ? sync.gameObjectLookup[bossPacket.uid.Id] : null;
				createFunctionList_g[type](bossPacket, go);
			}
			return true;
		}
		public bool deserializeSyncCache(Synchronizer2 sync, NetCommand command){
			if (command.size == 0) {
				return true;
			} 
			if (!IsInBattle) {
				return true;
			}
			
			var packer = new Packer(command.message, command.startOffset);
			var statusPacket = new BossStatusSyncPacket();
			statusPacket.unpack(ref packer);

			SyncStatusCache cache = null;
			string bossid = statusPacket.uid.Id;
			if (!this.syncCacheList_.ContainsKey(bossid)) {
				cache = new SyncStatusCache();
				this.syncCacheList_.Add(bossid, cache);
			}else{
				cache = this.syncCacheList_[bossid];
			}
			
			// A repeated acknowledgement from the same sender is ignored, so checkSync runs once
			// for each new sender.
			if (!cache.memberList.Contains(command.sender)) {
				cache.memberList.Add(command.sender);
				checkSync(cache);
			}
			
			return true;
		}
		/// <summary>
		/// Walks the room member list and skips ids that are no longer room members. Any present
		/// member missing from the cache leaves isReceive false. For example, with members A, B and
		/// C, where C has gone, a cache holding A and B gives true.
		/// </summary>
		void checkSync(SyncStatusCache cache){
			var sync = Synchronizer2.Instance;
			var isReceive = true;

			var memberlist = sync.MemberList;
			for (int i = 0; i < memberlist.Count; i++) {
				var member = memberlist[i];
				if(!Synchronizer2.Instance.isExistRoomMember(member.Id)){
					continue;
				}
				if(!cache.memberList.Contains(member.Id))
				{
					isReceive = false;
					break;
				}
			}

			cache.isReceive = isReceive;	
		}
		/// <summary>
		/// Handler table keyed by managed type. Only OBJTYPE_BOSS has an entry, so other types are
		/// acknowledged but not applied.
		/// </summary>
		delegate bool createFunc(BossStatusPacket comm, GameObject go);
		static Dictionary<ObjId.ManagedType, createFunc> createFunctionList_g = new Dictionary<ObjId.ManagedType, createFunc>() {
			{ ObjId.ManagedType.OBJTYPE_BOSS, recvBossStatus }
		};
		
		/// <summary>
		/// Returns false without applying anything when there is no battle or no unit manager.
		/// </summary>
		static bool recvBossStatus(BossStatusPacket comm, GameObject go) {
			var battle = Battle.Instance;
			if (null == battle) {
				return false;
			}

			var mngr = battle.UnitMan;
			if (null == mngr) {
				return (false);
			}
			mngr.updateBossStatus(comm.uid.Id, comm.IsHost, comm.hps, comm.tgt, comm.act, comm.inc, comm.syncTrans, comm.pos, comm.rot);
			
			return true;
		}
		/// <summary>
		/// Returns false for a boss that has no acknowledgement yet.
		/// </summary>
		public bool isSyncStarted(ObjId uid){
			if (!this.syncCacheList_.ContainsKey(uid.Id)) {
				return false;
			}
			return this.syncCacheList_[uid.Id].isReceive;
		}
		public char CodeHost {
			get {
				return this.code_;
			}
		}

		public char CodeClient {
			get {
				return this.syncCode_;
			}
		}

		public bool IsInBattle {
			get {
				return (null != Battle.Instance && null != UnitManager.Instance) ? true : false;
			}
		}
	}
	
}

/*
 * Queues enemy status packets on the game host and writes them into a packer; on other clients it
 * reads them back and applies hit points, position, lock target and action data to local enemies.
 * requestAddEnemyStatus appends packets and grows BufferSize. emit then chooses normalEmit, which
 * sends the whole queue, or divideEmit, which sends a subset and leaves the rest queued with
 * IsUpdate still set for a later emit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RTC.Protocol;
namespace Common.Network {
	public class EnemyStatusContainer : ContainerBase {
		/// <summary>
		/// A queue of 14 or more packets goes through divideEmit, unless a divided send is already
		/// in progress.
		/// </summary>
		private const int SEND_MAX = 14;
		
		/// <summary>
		/// Set while divideEmit has left packets queued, so the next emit sends the whole remainder
		/// through normalEmit whatever its count; isSendTime returns its inverse.
		/// </summary>
		private bool isDivideSend_;

		private List<EnemyStatusPacket> myEnemyStatus_ = new List<EnemyStatusPacket>();
		private List<EnemyStatusPacket> hostEnemyStatus_ = new List<EnemyStatusPacket>();

		public EnemyStatusContainer(char code) : base(code) {
			this.clear();
		}

		public override void clear() {
			this.myEnemyStatus_.Clear();
			this.hostEnemyStatus_.Clear();
			this.BufferSize = 4;// sizeof(header) + sizeof(count)
			this.IsUpdate = false;
			this.isDivideSend_ = false;
		}

		public override int emit(ref Packer packer) {
			int retval = 0;
			if(!Synchronizer2.Instance.IsGameHost){
				return retval;
			}

			if (myEnemyStatus_.Count < SEND_MAX || this.isDivideSend_) {
				retval = this.normalEmit(ref packer);
			}else{
				retval = this.divideEmit(ref packer);
			}
						
			return retval;
		}

		public int normalEmit(ref Packer packer) {
			int retval = 4;// sizeof(header) + sizeof(count)
			packer.write((Int16)this.BufferSize);
			packer.write(code_);
			
			int totalNum = myEnemyStatus_.Count;
			// The count is written as a char, and deserialize reads it back as a char.
			char num = (char)totalNum;
			packer.write(num);
			for (int i = 0; i < totalNum; i++) {
				var packet = myEnemyStatus_[i];
				packet.pack(ref packer);
				retval += packet.Size;
			}
			
			myEnemyStatus_.Clear();
			this.BufferSize = 4;
			this.IsUpdate = false;
			this.isDivideSend_ = false;
			
			return retval;
		}
		
		public int divideEmit(ref Packer packer) {
			List<EnemyStatusPacket> tempList = new List<EnemyStatusPacket> ();

			int sizeTotal = 4;// header + itemcount
			// Walks backward so that RemoveAt does not shift indices not yet visited. Every
			// important packet is taken, with no cap, so packets go out in reverse queue order.
			for (int i = myEnemyStatus_.Count - 1; 0 <= i; --i) {
				var packet = myEnemyStatus_[i];
				if (packet.isImportant) {
					tempList.Add(packet);
					sizeTotal += packet.Size;
					myEnemyStatus_.RemoveAt(i);
				}
			}
			
			
			// Fills up to seven packets in total from the end of the queue. Example: 20 queued
			// with 3 important sends 3 + 4 = 7 and leaves 13.
			for (int i = myEnemyStatus_.Count - 1; 0<= i; --i) {
				// 7個以上入ってたら送らない
				if (tempList.Count >= 7) {
					break;
				}
				
				var packet = myEnemyStatus_[i];
				tempList.Add(packet);
				sizeTotal += packet.Size;
				myEnemyStatus_.RemoveAt(i);
			}
			
			int retval = 4;// header + itemcount
			// The header carries the size of this subset only, because BufferSize still counts the
			// whole queue at this point.
			packer.write((Int16)sizeTotal);
			packer.write(code_);
			
			int totalNum = tempList.Count;
			char num = (char)totalNum;
			packer.write(num);
			
			for (int i=0; i<totalNum; i++) {
				var packet = tempList[i];
				packet.pack(ref packer);
				retval += packet.Size;
			}
			
			// Recomputed from the packets still queued, so that the next normalEmit writes a
			// header matching its contents.
			this.BufferSize = 4;
			
			if (myEnemyStatus_.Count > 0) {
				for (int i = 0; i < myEnemyStatus_.Count; ++i) {
					this.BufferSize += myEnemyStatus_[i].Size;
				}
				this.IsUpdate = true;
				this.isDivideSend_ = true;
			}else{
				IsUpdate = false;
				this.isDivideSend_ = false;
			}
			
			
			return retval;
		}

		public override bool deserialize(Synchronizer2 sync, NetCommand command) {
			
			// The host produces enemy state, so it ignores incoming copies; every skip path still
			// returns true.
			if(Synchronizer2.Instance.IsGameHost){
				return true;
			}

			if (command.size == 0) {
				return true;
			}
			if (!IsInBattle) {
				return true;
			}
			
			var recvPacker = new Packer(command.message, command.startOffset);
			
			// パケットから実際に送られてる要素数を取得
			char num;
			recvPacker.read(out num);
			for(int i=0; i<num; i++) {
				var statusPacket = new EnemyStatusPacket();
				statusPacket.unpack(ref recvPacker);

				var enemy = UnitManager.Instance.getEnemy(statusPacket.uid);
				if(null != enemy){
					enemy.setHitPoint(statusPacket.hp);
					if(statusPacket.isEnablePos){
						Vector3 p = new Vector3(statusPacket.pos[0], statusPacket.pos[1], statusPacket.pos[2]);
						// Passes the offset from the enemy's current position to the received one,
						// not the absolute position.
						enemy.EnemyBase.setSynchroTransform(p - enemy.transform.position, new Vector3(0f,0f,0f));
					}
					if (statusPacket.isEnableTarget) {
						enemy.LockCtrl.setLockTarget(statusPacket.targetUid.Id, true);
					}
					if( statusPacket.data1 != null){
						enemy.EnemyBase.SetLogicActionSync(statusPacket.data1[0],statusPacket.data1[1]);
					}
				}
			}

			return true;
		}
		
		public bool isSendTime(EnemyStatusPacket packet){
			return !this.isDivideSend_;
		}
		
		public bool requestAddEnemyStatus(EnemyStatusPacket packet) {
			myEnemyStatus_.Add(packet);
			BufferSize += packet.Size;
			IsUpdate = true;
			return true;
		}

		public bool IsUpdate { get; private set; }
	}
	
}

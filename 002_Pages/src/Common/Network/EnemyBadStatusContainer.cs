/*
 * Queues bad-status effects on enemies for sending, and applies received ones to the target
 * enemy's bad-status controller. Each queued packet is written as its own framed record, and
 * BufferSize tracks the framed total until emit resets it.
 */
using Brarovik.KtbWebSocket;
using System.Collections.Generic;
using RTC.Protocol;
using System;
using UnityEngine;
namespace Common.Network {
	public class EnemyBadStatusContainer : ContainerBase {
		public const int BADSTATUSMAX = 5;
		private List<EnemyBadStatusPacket> badStatusList_ = new List<EnemyBadStatusPacket>();

		public EnemyBadStatusContainer(char code) : base(code) {}

		~EnemyBadStatusContainer() {}

		public override void clear(){
			badStatusList_.Clear();
		}

		public bool IsUpdate {
			get {
				return (0 < badStatusList_.Count) ? true : false;
			}
		}

		public override int emit(ref Packer packer) {
			int retval = 0;
			for (int i = 0; i < badStatusList_.Count; i++) {
				var packet = badStatusList_[i];
				var size = packet.Size + HEADER_SIZE;
				packer.write((Int16)size);
				packer.write(code_);
				packet.pack(ref packer);
				retval += size;
			}
			badStatusList_.Clear();
			BufferSize = 0;
			return retval;
		}

		/// <summary>
		/// Ignored when empty or outside a battle. An unknown target, or an enemy without a
		/// controller, drops the packet.
		/// </summary>
		public override bool deserialize(Synchronizer2 sync, NetCommand command){
			if (command.size == 0) {
				return true;
			}
			if (!IsInBattle) {
				return true;
			}
			
			var enemyBadStatusPacket = new EnemyBadStatusPacket();
			var packer = new Packer(command.message, command.startOffset);
			enemyBadStatusPacket.unpack(ref packer);
			var enemy = UnitManager.Instance.getEnemy(enemyBadStatusPacket.target);
			if (null != enemy && null != enemy.BadStatusCtrl) {
				enemy.BadStatusCtrl.receiveEnemyBadStatus(enemyBadStatusPacket);
			}
			
			return true;
		}

		/// <summary>
		/// Returns false and queues nothing once the list holds more than BADSTATUSMAX packets,
		/// which caps what one send carries.
		/// </summary>
		public bool requestBadStatus(EnemyBadStatusPacket packet) {
			
			if (this.badStatusList_.Count > BADSTATUSMAX) {
				return false;
			}
			this.badStatusList_.Add(packet);
			BufferSize += (HEADER_SIZE + packet.Size);
			return true;
		}
	}
	
}

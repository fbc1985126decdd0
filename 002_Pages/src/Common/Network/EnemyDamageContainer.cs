/*
 * Collects damage dealt to enemies and sends it as one record, which only the game host applies.
 * The record holds a header, a one-char count and the packed damage packets. BufferSize starts at
 * the header-plus-count size and grows with each addDamage.
 */
using Brarovik.KtbWebSocket;
using System.Collections.Generic;
using RTC.Protocol;
using System;
using UnityEngine;
namespace Common.Network {
	public class EnemyDamageContainer : ContainerBase {
		
		public EnemyDamageContainer(char code) : base(code) {
			setup(code);
			this.clear();
		}

		public override void clear() {
			damageList_.Clear();
			this.BufferSize = 4;// sizeof(header) + sizeof(count)
			this.IsUpdate = false;
		}
		
		public override int emit(ref Packer packer) {
			int retval = 4;// sizeof(header) + sizeof(count)
			// The length written covers the whole record. For example, two 12-byte packets give 4
			// + 24 = 28.
			packer.write((Int16)(this.BufferSize));
			packer.write(code_);

			char num = (char)damageList_.Count;
			packer.write(num);
			for(int i = 0; i < damageList_.Count; i++) {
				var packet = damageList_[i];
				packet.pack(ref packer);
				retval += packet.Size;
			}

			this.damageList_.Clear();
			this.BufferSize = 4;
			this.IsUpdate = false;

			return retval;
		}
		
		public override bool deserialize(Synchronizer2 sync, NetCommand command) {	
			
			// Non-hosts ignore damage records. The host applies each entry as a single damage
			// value to the enemy found by uid, and skips enemies that no longer exist.
			if(!Synchronizer2.Instance.IsGameHost){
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

			for(int i = 0; i < num; i++) {
				var damgePacket = new EnemyDamagePacket();
				damgePacket.unpack(ref recvPacker);

				var enemy = UnitManager.Instance.getEnemy(damgePacket.uid);
				if(null != enemy) {
					enemy.EnemyBase.AddDamages(new[] { damgePacket.damage },0);
				}
			}



			return true;
		}

		public override bool addMember(string userId) {
			return true;
		}	
		
		public override bool removeMember(string userId) {
			return true;
		}

		/// <summary>
		/// Null packets are ignored and leave IsUpdate unchanged.
		/// </summary>
		public void addDamage(EnemyDamagePacket packet){
			if (packet == null) {
				return;
			}
			damageList_.Add(packet);
			BufferSize += packet.Size;
			IsUpdate = true;
		}
		
		private List<EnemyDamagePacket> damageList_ = new List<EnemyDamagePacket>();

		public bool IsUpdate { get; private set; }
	}
}

/*
 * Batches decoy command packets into a single record, and hands received ones to the decoy
 * manager. addPacketList queues the non-null packets and grows the payload size by FixSize for
 * each one. emit writes one header followed by every queued packet, then empties the queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common.Network {
	public class DecoyCommandContainer : ContainerBase {
		public List<DecoyCommandPacket> sendList_;
		public Dictionary<string, DecoyCommandPacket[]> recvList_;
		bool isRecved_;
		int bufferSize_;
		
		public DecoyCommandContainer(char code) : base(code) {
			sendList_ = new List<DecoyCommandPacket>();
			recvList_ = new Dictionary<string, DecoyCommandPacket[]>();

			isRecved_ = false;
			BufferSize = 0;
		}
		public override void clear() {
			sendList_.Clear();
			recvList_.Clear();
			isRecved_ = false;
			BufferSize = 0;
		}
		/// <summary>
		/// Adds the header only when something is queued, so an empty queue reports 0 and IsUpdate
		/// stays false. Three queued packets give 3 × FixSize + 3.
		/// </summary>
		public override int BufferSize {
			get {
				return bufferSize_ == 0 ? 0 : bufferSize_ + HEADER_SIZE;
			}
			protected set {
				bufferSize_ = value;
			}
		}

		public bool IsUpdate {
			get {
				return !(0 == BufferSize);
			}
		}
		
		public override int emit(ref RTC.Protocol.Packer packer) {
			if (BufferSize == 0) {
				return 0;
			}
			// One header covers the whole batch, whereas the per-packet containers frame every
			// packet separately.
			int sizeSendDecoy = HEADER_SIZE + DecoyCommandPacket.FixSize * sendList_.Count;
			packer.write((Int16)sizeSendDecoy);
			packer.write(Code);
			for (int i = 0; i < sendList_.Count; i++) {
				sendList_[i].pack(ref packer);
			}
			sendList_.Clear();
			BufferSize = 0;
			
			return (sizeSendDecoy);
		}

		public override bool deserialize(Synchronizer2 sync, NetCommand command) {
			// The packet count comes from the command size. For example, a size of 2 × FixSize
			// yields two packets, and any leftover bytes are not read.
			int decoyNum = command.size / DecoyCommandPacket.FixSize;
			DecoyCommandPacket[] recvDecoys = new DecoyCommandPacket[decoyNum];
			
			RTC.Protocol.Packer packer_ = new RTC.Protocol.Packer(command.message, command.startOffset);
			for (int i = 0; i < decoyNum; i++) {
				DecoyCommandPacket comm = new DecoyCommandPacket();
				recvDecoys[i] = comm;
				comm.unpack(ref packer_);
			}

			// If either manager is missing, the decoded packets are dropped and the call still
			// reports success.
			UnitManager.Instance?.DecoyMan?.receiveDecoyPacket(recvDecoys);
			return true;
		}

		public override bool addMember(string userId) {
			return true;
		}

		public override bool removeMember(string userId) {
			if (recvList_.ContainsKey(userId)) {
				recvList_.Remove(userId);
			}

			return true;
		}

		public void addPacketList(List<DecoyCommandPacket> packet){
			for (int i = 0; i < packet.Count; i++) {
				if(packet[i] == null){
					continue;
				}
				sendList_.Add(packet[i]);
				bufferSize_ += DecoyCommandPacket.FixSize;
			}
		}

		public bool IsRecved{
			get{return isRecved_;}
			set{isRecved_ = value;}
		}
	}
}

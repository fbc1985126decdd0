/*
 * Holds this player's battle result for sending, and the results received from other members keyed
 * by sender id. setMyResult stages the local packet. emitClient frames it as an Int16 total
 * length, the client code and the packed result, and BufferSizeClient reports the same total so
 * callers can size the buffer first. deserializeClient stores or refreshes a sender's entry,
 * getResultPacketClient reads it back by slot through Synchronizer2, and removeMember drops a
 * member who has left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Brarovik.KtbWebSocket;
namespace Common.Network {

	public class BattleResultContainer {
		const int PLAYER_MAX = 4;

		public bool isSendTimeClient = false;
		BattleResultPacketClient myResult_;
		Dictionary<string, BattleResultPacketClient> resultList_ = new Dictionary<string, BattleResultPacketClient>();
		char clientCode_;

		public BattleResultContainer(char clientCode, char hostCode) {
			setup(clientCode, hostCode);
		}

		public char Code{
			get{ return this.clientCode_;}
		}

		void setup(char clientCode, char hostCode) {
			this.clientCode_ = clientCode;
		}

		public bool IsUpdate{get; set;}
		public void initMyResult(){
			myResult_ = null;
		}
		public void setMyResult(BattleResultPacketClient result){
			myResult_ = result;
		}
		public bool IsEnableMyResult{
			get{
				return myResult_ != null;
			}
		}

		/// <summary>
		/// Slots are 1-based, from 1 to PLAYER_MAX, so 0 or 5 returns null. A slot with no id, or a
		/// member whose result has not arrived yet, also returns null.
		/// </summary>
		public BattleResultPacketClient getResultPacketClient(int slotNum) {
			if (slotNum < 1 || slotNum > PLAYER_MAX) {
				return null;
			}
			var id = Synchronizer2.Instance.Slot2Id(slotNum);
			if (id == null || !resultList_.ContainsKey(id)) {
				return null;
			}

			return resultList_[id];
		}




		public int BufferSizeClient {
			get {
				return myResult_ == null ? 0 : myResult_.Size + ContainerBase.HEADER_SIZE;
			}
		}
		public int emitClient(ref RTC.Protocol.Packer packer) {
			if (myResult_ == null) {
				return 0;
			}
			int retval = ContainerBase.HEADER_SIZE + myResult_.Size;
			packer.write((Int16)retval);
			packer.write(clientCode_);
			myResult_.pack(ref packer);
			
			return retval;
		}


		/// <summary>
		/// Returns the offset just past what was written, or startOffset unchanged when no result
		/// is staged.
		/// </summary>
		public int emitClient(ref byte[] buffer, int startOffset) {
			var packer = new RTC.Protocol.Packer(buffer, startOffset);
			int size = this.emitClient(ref packer);
			
			return (startOffset + size);	
		}
		
		public bool deserializeClient(Synchronizer2 sync, NetCommand command){

			BattleResultPacketClient resultPacketClient = null;
			// The first packet from a sender creates its entry. Later packets unpack into the same
			// object, so a reference handed out by getResultPacketClient sees the newer data.
			if (!resultList_.ContainsKey(command.sender)) {
				resultPacketClient = new BattleResultPacketClient();
				resultPacketClient.unpack(command.message, command.startOffset);
				resultList_[command.sender] = resultPacketClient;
				

			}else{
				resultPacketClient = resultList_[command.sender];
				resultPacketClient.unpack(command.message, command.startOffset);
			}
				
				
			return true;
		}
		
		public bool removeMember(string userId){
			if (resultList_.ContainsKey(userId)) {
				resultList_.Remove(userId);
				
			}
				
			return true;
		}
	}

}

/*
 * Writes this member's packet header, and filters received packets by each sender's send counter.
 * emit advances the counter before packing, so every outgoing packet carries a new count.
 */
using RTC.Protocol;
using System.Collections.Generic;
namespace Common.Network {
	public class HeaderContainer {
		public HeaderPacket myHeader;
		
		private Dictionary<string, SendCounter> counterList_;	// 受信パケットのチェック用
		
		public HeaderContainer(bool isTcp_) {
			this.myHeader = new HeaderPacket(isTcp_);
			counterList_ = new Dictionary<string, SendCounter>();
		}
		
		~HeaderContainer() {
		}

		public void clear(){
			this.myHeader.clear();
			counterList_.Clear();
		}
		
		public int BufferSize {
			get {
				return this.myHeader.Size;
			}
		}
		
		public int emit(ref Packer packer) {
			
			this.myHeader.sendCount.update();
			
			
			this.myHeader.pack(ref packer);
			return (this.myHeader.Size);
		}
		
		public int emit(ref byte[] buffer, int offset) {
			var packer = new Packer(buffer, offset);
			this.emit(ref packer);
			return (offset + BufferSize);
		}

		/// <summary> このメンバーにupdateするかどうか </summary>
		public bool checkUpdate(string sender, byte[] message, HeaderPacket header) {
			// Rejects senders that are not registered. For a registered sender, a packet is
			// accepted only when the header's isUpdate check passes against the stored counter,
			// and the stored counter is then replaced with the header's count.
			if (counterList_.ContainsKey(sender)) {
				SendCounter cnt = counterList_ [sender];
				if (!header.isUpdate(cnt)) {
					return false;
				}
				counterList_ [sender] = header.sendCount;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Seeds a new member with a fresh counter. checkUpdate needs this entry before it will
		/// accept any of that member's packets.
		/// </summary>
		public void addMember(string member){
			if (!counterList_.ContainsKey (member)) {
				counterList_.Add(member, new SendCounter());	// 送られてきたカウントと比較して、Update判定
			}
		}
		
		public void removeMember(string member){
			if (counterList_.ContainsKey(member)) {
				counterList_.Remove(member);
			}
		}
	}
	
}

/*
 * Carries the host's list of members to kick, and reacts when the local user appears in a received
 * list.
 */
using RTC.Protocol;
using System;
using RTC.Enum;
using UniRx;
namespace Common.Network {
	public class KickContainer : ContainerBase {
		
		public KickPacket kick;
		private KickPacket recvKick_;

		public KickContainer(char code) : base(code) {
			this.kick = new KickPacket();
			this.recvKick_ = new KickPacket();
		}
		
		~KickContainer() {
			
		}
		
		public override void clear(){
			this.kick.clear();
		}
		
		public override int BufferSize {
			get {
				return HEADER_SIZE + kick.Size;
			}
		}

		public bool IsUpdate { get; private set; }


		/// <summary>
		/// Always writes the record, with a length of the header plus the kick list, then clears
		/// the list and resets IsUpdate.
		/// </summary>
		public override int emit(ref Packer packer) {	
			int size = this.BufferSize;
			packer.write((Int16)size);
			packer.write(code_);
			kick.pack(ref packer);
			this.kick.clear();
			this.IsUpdate = false;
			return size;
		}
		
		public override bool deserialize(Synchronizer2 sync, NetCommand command) {
			this.recvKick_.unpack(command.message, command.startOffset);
			// A kicked member marks itself as kicked and leaves the room. The result of leaving is
			// ignored.
			if (recvKick_.isInMember(sync.UserName)) {
				sync.isKicked = true;
				WebSocketServer.Instance.leaveRoom ().Subscribe (_ => {
				});
			}

			return true;
		}
		
		/// <summary>
		/// キックするフラグを立てる
		/// </summary>
		/// <returns>The kick member.</returns>
		/// <param name="userName">User name.</param>
		public bool setKickMember(string userName){
			// Only the host may kick, it can never kick itself, and it can only kick a current
			// room member. IsUpdate is set only when the kick list accepts the name.
			if (string.IsNullOrEmpty(userName)) {
				return false;
			}
			var sync = Synchronizer2.Instance;
			if (!sync.IsGameHost) {
				return false;
			}
			if (sync.UserName == userName) {
				return false;
			}
			if (!sync.isExistRoomMember(userName)) {
				return false;
			}
			var retval = kick.setKickMember(userName);
			if (retval) {
				this.IsUpdate = true;
			}
			return retval;
		}
	}
	
}

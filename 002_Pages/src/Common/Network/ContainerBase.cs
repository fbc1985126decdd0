/*
 * Base for message containers identified by a one-char code. Subclasses queue outgoing packets,
 * write them in emit, and apply incoming commands in deserialize.
 */
using UnityEngine;
using RTC.Protocol;
namespace Common.Network {	
	public abstract class ContainerBase {
		public const int HEADER_SIZE = 3;

		public ContainerBase(char code) {
			setup(code);
		}

		protected void setup(char code) {
			this.code_ = code;
		}

		public abstract void clear();
		public virtual int BufferSize { get; protected set; }
		public abstract int emit(ref Packer packer);
		/// <summary>
		/// Returns the offset just past the written bytes, so several containers can be written one
		/// after another into the same buffer.
		/// </summary>
		public virtual int emit(ref byte[] buffer, int startOffset) {
			var packer = new Packer(buffer, startOffset);
			int size = this.emit(ref packer);
			
			return (startOffset + size);	
		}

		public abstract bool deserialize(Synchronizer2 sync, NetCommand command);
		public bool IsInBattle {
			get {
				return (null != Battle.Instance && null != UnitManager.Instance) ? true : false;
			}
		}
		public virtual bool addMember(string userId){
			return true;
		}
		public virtual bool removeMember(string userId){
			return true;
		}
		
		public char Code {
			get {
				return this.code_;
			}
		}
		protected char code_;
	}	
}

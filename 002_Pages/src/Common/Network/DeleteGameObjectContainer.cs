/*
 * Sends and applies requests to delete objects. requestDeleteObject queues a packet with an
 * argument and grows BufferSize by its framed size, and emit writes each packet as its own record
 * and then resets. deserialize looks up the target GameObject by id, runs the handler registered
 * for the object's managed type, and then removes the lookup entry.
 */
using UnityEngine;
using System;
using RTC.Protocol;
using System.Collections.Generic;
namespace Common.Network {
	public class DeleteGameObjectContainer : ContainerBase {
		
		/// <summary>
		/// Units are destroyed as GameObjects. Enemy groups are removed through the unit manager,
		/// with the packet's argument used as the destroy mode. Other types have no handler.
		/// </summary>
		private static Dictionary<ObjId.ManagedType, deleteFunc> deleteFunctionList_g = new Dictionary<ObjId.ManagedType, deleteFunc>() {
			{ ObjId.ManagedType.OBJTYPE_UNIT, deleteObject},
			{ ObjId.ManagedType.OBJTYPE_ENEMY_GROUP, deleteGroupUnit}
		};
		
		private List<DeleteGameObjectPacket> deleteGameObjectList_ = new List<DeleteGameObjectPacket>();
		
		public DeleteGameObjectContainer(char code) : base(code) {}
		
		~DeleteGameObjectContainer() {}

		public override void clear(){
			deleteGameObjectList_.Clear();
		}

		public void requestDeleteObject(ObjId id, int arg) {
			DeleteGameObjectPacket packt = new DeleteGameObjectPacket(id, arg);
			deleteGameObjectList_.Add(packt);
			BufferSize += HEADER_SIZE + packt.Size;
		}
	
		public override int emit(ref Packer packer) {	
			int sizeTotal = 0;
			for (var ite=deleteGameObjectList_.GetEnumerator(); ite.MoveNext();) {
				var deleteCommand = ite.Current;
				int size = deleteCommand.Size + HEADER_SIZE;
				packer.write((Int16)size);
				packer.write(code_);
				deleteCommand.pack(ref packer);
				sizeTotal += size;
			}
			deleteGameObjectList_.Clear();
			BufferSize = 0;
			return sizeTotal;
		}

		public override int emit(ref byte[] buffer, int startOffset) {
			var packer = new Packer(buffer, startOffset);
			int size = this.emit(ref packer);
			return (size + startOffset);	
		}
		
		public override bool deserialize(Synchronizer2 sync, NetCommand command) {

			if (command.size == 0) {
				return true;
			}
			var deleteCommand = new DeleteGameObjectPacket();
			deleteCommand.unpack(command.message, command.startOffset);
			
			ObjId.ManagedType type = deleteCommand.uid.ManageType;
			GameObject go = null;
			if (sync.gameObjectLookup.ContainsKey(deleteCommand.uid.Id)) {
				go = sync.gameObjectLookup[deleteCommand.uid.Id];
			}
			
			// The handler runs even when no GameObject was found; deleteGroupUnit does not use the
			// object anyway.
			if (deleteFunctionList_g.ContainsKey(type)) {
				deleteFunctionList_g[type](deleteCommand, go);
			}
			
			// The lookup entry is removed whenever one was found, even for types with no handler,
			// so the lookup no longer holds the object afterwards.
			if (null != go) {
				sync.gameObjectLookup.Remove(deleteCommand.uid.Id);
			}
			
			return true;
		}
		
		private delegate bool deleteFunc(DeleteGameObjectPacket comm, GameObject go);
		/// <summary>
		/// Returns false when the object does not exist locally.
		/// </summary>
		private static bool deleteObject(DeleteGameObjectPacket comm, GameObject go) {
			if (null == go) {
				return false;
			}
			GameObject.Destroy(go);
			return (true);
		}
		
		private static bool deleteGroupUnit(DeleteGameObjectPacket comm, GameObject go) {
			var mngr = Battle.Instance?.UnitMan;
			mngr?.removeEnemy(comm.uid.Id, (EnemyBase.DestroyMode)comm.param);
			return true;
		}
	}
	
}
